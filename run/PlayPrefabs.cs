using UnityEngine;

// The Play scene's prefabs that the object pool holds (cars, effects, coins, fireball), and the level art the game
// loads by name: the three layers of every map and one plain road system used for every map.
public static class PlayPrefabs
{
	static readonly string[] effects = { "prefabStopWatch", "prefabSkidMarks", "prefabSmoke", "prefabExpBeep", "prefabExpBrmm",
		"prefabExpEek", "prefabExpExpletives", "prefabExpExtraCar", "prefabExpRrmmm", "prefabExpThump", "prefabExpVroom",
		"prefabExpWham", "prefabExplosion", "prefabBeamUp", "prefabExpYeah", "prefabExpFab", "prefabExpRockOn",
		"prefabExpBrilliant", "prefabExpCloseCall", "prefabExpNearMiss", "prefabSkidMarksFlames", "prefabNoSign", "prefabUfoSaveField" };

	static readonly string[] maps = { "downtown", "freeway", "interchange", "mainstreet", "newyork", "rio", "river", "roundabout",
		"sanfrancisco", "pukulani", "telc", "club", "flatts", "fargo" };

	public static void Register()
	{
		foreach (string map in maps)
		{
			foreach (string layer in new string[] { "_bottom", "_middle", "_top" })
				EngineHost.RegisterPrefab(map + layer, () => Build.Go("layer"));
			EngineHost.RegisterPrefab("roads_" + map, Roads);
		}
		EngineHost.RegisterPrefab("props_newyork", PropsNewYork);
	}

	// The crashed cars a challenge starts with (its propsPrefab): each CarProp places a pooled car of its type there,
	// crashed, with its damage.
	static GameObject PropsNewYork()
	{
		Transform props = Build.Go("props").transform;
		Wreck(props, "v-red", 12f, new Vector3(4f, -0.45f, 0f), 20f);
		Wreck(props, "v-beetle", 18f, new Vector3(0.45f, 2.6f, 0f), 70f);
		Wreck(props, "v-red", 24f, new Vector3(-0.45f, -2.8f, 0f), -60f);
		return props.gameObject;
	}

	static void Wreck(Transform props, string carTypeId, float damage, Vector3 at, float angle)
	{
		CarProp prop = Build.Add<CarProp>("prop " + carTypeId, props);
		prop.carTypeId = carTypeId;
		prop.damage = damage;
		prop.transform.localPosition = at;
		prop.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
	}

	public static GameObject[] PoolPrefabs()
	{
		var list = new System.Collections.Generic.List<GameObject>();
		list.Add(Vehicle<Car>("v-red", "Car", 1.2f, 0.55f));
		list.Add(Vehicle<Car>("v-beetle", "Car", 1f, 0.55f));
		list.Add(Vehicle<Car>("v-moto", "Car", 0.8f, 0.3f));
		list.Add(Vehicle<Tank>("v-tank", "Car", 1.4f, 0.8f));
		list.Add(Vehicle<Bulldozer>("v-bulldozer", "Bulldozer", 1.4f, 0.8f));
		list.Add(Vehicle<Tram>("v-tram", "Tram", 3f, 0.8f));
		list.Add(Vehicle<TimeDelorean>("v-delorean", "Car", 1.2f, 0.55f));
		list.Add(Vehicle<Police>("v-police", "Car", 1.2f, 0.55f));
		list.Add(Vehicle<TNTCar>("v-tnt", "Car", 1.2f, 0.55f));
		list.Add(Vehicle<Angelmobile>("v-angel", "Car", 1.2f, 0.55f));
		list.Add(Vehicle<DevilMobile>("v-devil", "Car", 1.2f, 0.55f));
		list.Add(Vehicle<BankTruck>("v-bank", "Car", 1.4f, 0.7f));
		list.Add(Vehicle<Ambulance>("ambulance", "Car", 1.3f, 0.6f));
		list.Add(Vehicle<Cow>("cow", "Untagged", 0.8f, 0.5f));
		foreach (string name in effects)
			list.Add(EngineHost.MakePrefab(() => Effect(name).gameObject));
		list.Add(EngineHost.MakePrefab(() => {
			DoubleTapVisual visual = Effect("prefabDoubleTap").gameObject.AddComponent<DoubleTapVisual>();
			visual.label = Build.Add<SpriteText>("label", visual.transform);
			visual.noSign = Build.Go("no sign", visual.transform);
			return visual.gameObject;
		}));
		list.Add(EngineHost.MakePrefab(() => {
			ExpireObject plusOne = Build.Add<ExpireObject>("prefabPlusOne");
			plusOne.deleteAfter = 1f;
			plusOne.gameObject.AddComponent<UISprite>().spriteName = "plus one";
			return plusOne.gameObject;
		}));
		list.Add(EngineHost.MakePrefab(() => Build.Go("prefabFireball")));
		list.Add(EngineHost.MakePrefab(() => Build.Add<CoinPickup>("prefabCoinPickup").gameObject));
		return list.ToArray();
	}

	// A pooled effect: a sprite that goes back to the pool after a while (the stop sign stays while its car waits).
	static ExpireObject Effect(string name)
	{
		ExpireObject effect = Build.Add<ExpireObject>(name);
		effect.deleteAfter = name == "prefabStopWatch" ? 6f : 1f;
		effect.gameObject.AddComponent<PackedSprite>();
		return effect;
	}

	// A vehicle as the game's code finds it: the script and rigidbody on the root, the sprite with its brake lights, the
	// solid body, the front sensor that makes it follow, the bumper detector and receptor, the select gizmo (the
	// angel's and devil's carries their aura) and the smoke and fire effects.
	static GameObject Vehicle<T>(string name, string tag, float length, float width) where T : BaseVehicle
	{
		return EngineHost.MakePrefab(() => {
			T car = Build.Add<T>(name);
			Transform t = car.transform;
			car.tag = tag;
			bool driven = !(car is Tram) && !(car is Cow);
			car.canFollow = car.canBeFollowed = car.stoppable = car.canAccelerate = driven;
			car.engineSound = new AudioClip { name = "engine" };
			car.hornCantMove = new AudioClip { name = "horn" };
			car.hornNearMiss = new AudioClip { name = "horn near miss" };
			car.gameObject.AddComponent<Rigidbody>();
			PackedSprite sprite = Build.Add<PackedSprite>("sprite", t);
			sprite.width = length;
			// The police car's animations: 0 its crashed skin (Car.AddDamage) with its body's scale, and the siren.
			if (car is Police)
			{
				sprite.textureAnimations = new TextureAnim[] { new TextureAnim { name = "crashed" }, new TextureAnim { name = "siren" } };
				(car as Car).bodyScalingPerSkin = new Vector3[] { Vector3.one };
			}
			Build.Go("lights", sprite.transform);
			Box("body", t, Vector3.zero, new Vector3(length, width, 1f), false, "Default").tag = car is Cow ? "cows" : "Untagged";
			if (!driven)
				return car.gameObject;
			Box("frontSensor", t, new Vector3(0.91f, 0f, 0f), new Vector3(0.29f, 0.21f, 1.9f), true, "CarSensors").tag = "CarFrontSensor";
			Box("bumper trigger", t, new Vector3(length / 2f + 0.1f, 0f, 0f), new Vector3(0.3f, width, 1f), true, "AntiCollisionDetector");
			Box("back trigger", t, new Vector3(-length / 2f + 0.08f, 0f, 0f), new Vector3(0.16f, width, 1f), true, "AntiCollisionReceptor");
			CarSelectGizmo select = Build.Add<CarSelectGizmo>("select", t);
			if (car is Angelmobile || car is DevilMobile)
				Box("aura", select.transform, Vector3.zero, new Vector3(2.5f, 2.5f, 1f), true, "Characters Effect");
			Transform effects = Build.Go("effects", t).transform;
			Build.Go("smoke", effects);
			Build.Go("fire", effects);
			return car.gameObject;
		});
	}

	static GameObject Box(string name, Transform parent, Vector3 center, Vector3 size, bool trigger, string layer)
	{
		BoxCollider box = Build.Add<BoxCollider>(name, parent);
		box.transform.localPosition = center;
		box.size = size;
		box.isTrigger = trigger;
		box.gameObject.layer = LayerMask.NameToLayer(layer);
		return box.gameObject;
	}

	// Two crossing two-way roads; each lane is an entrance segment that runs from off screen to the crossing, then an
	// exit segment across it and off screen again. At the crossing the east lane forks: a ramp beside its exit turns
	// off after the crossing, behind a traffic light (its sprite's one animation: frame 0 red, 1 green).
	static GameObject Roads()
	{
		RoadSystem roads = Build.Add<RoadSystem>("roads");
		RoadSegment east = Lane(roads.transform, "east", new Vector3(-7.6f, -0.45f, 0f), new Vector3(-1.6f, -0.45f, 0f), new Vector3(7.6f, -0.45f, 0f));
		RoadSegment west = Lane(roads.transform, "west", new Vector3(7.6f, 0.45f, 0f), new Vector3(1.6f, 0.45f, 0f), new Vector3(-7.6f, 0.45f, 0f));
		RoadSegment north = Lane(roads.transform, "north", new Vector3(0.45f, -4.6f, 0f), new Vector3(0.45f, -1.6f, 0f), new Vector3(0.45f, 4.6f, 0f));
		RoadSegment south = Lane(roads.transform, "south", new Vector3(-0.45f, 4.6f, 0f), new Vector3(-0.45f, 1.6f, 0f), new Vector3(-0.45f, -4.6f, 0f));
		east.crossing = new RoadSegment[] { west };
		west.crossing = new RoadSegment[] { east };
		north.crossing = new RoadSegment[] { south };
		south.crossing = new RoadSegment[] { north };

		RoadSegment ramp = Segment("east ramp", roads.transform, east.endPoint, new Vector3(1.6f, -0.45f, 0f));
		RoadSegment rampOut = Segment("east ramp out", roads.transform, ramp.endPoint, new Vector3(4.6f, -4.6f, 0f));
		rampOut.curveType = RoadSegment.CurveType.Bezier;
		rampOut.curvePoint = new Vector3(3.35f, -1.07f, 0f);
		ramp._leadsTo.Add(rampOut);
		east._leadsTo.Add(ramp);
		TrafficLightData light = Build.Add<TrafficLightData>("traffic light", roads.transform);
		light.transform.localPosition = new Vector3(-1.6f, -1.1f, 0f);
		light.segment = ramp;
		light.gameObject.AddComponent<PackedSprite>().textureAnimations = new TextureAnim[] { new TextureAnim { name = "light" } };
		return roads.gameObject;
	}

	static RoadSegment Lane(Transform roads, string name, Vector3 start, Vector3 crossing, Vector3 end)
	{
		RoadSegment entrance = Segment(name + " in", roads, start, crossing);
		RoadSegment exit = Segment(name + " out", roads, crossing, end);
		exit.exitPoint = end;
		entrance._leadsTo.Add(exit);
		return entrance;
	}

	static RoadSegment Segment(string name, Transform roads, Vector3 start, Vector3 end)
	{
		RoadSegment segment = Build.Add<RoadSegment>(name, roads);
		segment.startPoint = start;
		segment.endPoint = end;
		segment.exitPoint = end;
		return segment;
	}
}
