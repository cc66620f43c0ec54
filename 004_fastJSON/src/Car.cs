/*
 * A pooled road vehicle that takes damage from collisions, explosions and a fireball effect. It
 * crashes once damage passes one threshold, and after passing a second threshold it explodes at
 * the end of a blinking fuse. Init resets all per-life state and registers the car in
 * SceneGameManager.activeCars, and BeingDeleted undoes that and returns any attached fireball to
 * the pool. Player gestures (Tap, Swipe, DoubleTap) stop, restart, accelerate, explode or save the
 * car, while UFO beams and close calls with crossing traffic add effects. UpdateVehicle drives the
 * timed parts each frame: the fuse, red and black blinking, exhaust puffs and the UFO pull on
 * crashed cars.
 */
using UnityEngine;
using System;
using System.Collections;

public class Car : BaseVehicle
{
    private const float DELAY_BETWEEN_EXPLETIVES = 5f;
    protected const float STARTING_BLINK_TIME = 0.25f;
    public const float CRASH_EXPLOSION_DAMAGE_THRESHOLD = 75.0f;
    public const float SAVE_EXPLOSION_DAMAGE_THRESHOLD = 50.0f;

    private static readonly Color crashHue = new Color(0.7f, 0.7f, 0.7f);

    public float damage;
    /// <summary>
    /// Default value only; Init overwrites it with the spec's explosion threshold, and AddDamage
    /// arms the fuse once damage exceeds it.
    /// </summary>
    public float damageTresholdForExplosion = 20.0f;
    /// <summary>
    /// Multiplier on all incoming damage, so a larger value makes the car more fragile; it also
    /// decides which car crashes in a car-to-car collision.
    /// </summary>
    public float damageFactor;

    // Crash stuff.
    public float damageThresholdForCrash;

    // Explosion stuff.
    public float explosionRadiusFactor;
    public float explosionDamageFactor;
    public float explosionDamageReductionFactor;
    public float explosionForceFactor;

    private int maxCarsToCrash;
    
    public CarSelectGizmo selectGizmo;

    protected RoadSegment startingSegment;

    protected Transform smoke;
    protected Transform fire;

    private bool treeHit;
    private bool fireHydrantHit;
    private bool tramHit;
    private float lastExpletive;
    protected PackedSprite sprite;
    private GameObject body;
    public bool inUFOBeam;
    protected PowerData powerValues;
    /// <summary>
    /// Seconds into the current half-cycle of the red/white fuse blink, compared against
    /// BLINK_TIME.
    /// </summary>
    protected float blinkTimer;
    protected float bombBlinkTimer;
    protected bool blinkReverse;
    protected bool bombBlinkReverse;
    /// <summary>
    /// Length of one blink half-cycle; it shrinks by a twentieth at each flip while the fuse runs
    /// and is reset to STARTING_BLINK_TIME in Init.
    /// </summary>
    protected float BLINK_TIME = STARTING_BLINK_TIME;
    protected float BOMB_BLINK_TIME = 0.33f;
    protected bool tutorialChecked;
    /// <summary>
    /// While positive it counts down and the sprite pulses between black and white; it is set from
    /// outside this class.
    /// </summary>
    public float blackBlinkerTimer;

    /// <summary>
    /// Remaining exhaust puffs to spawn, one every TRAIL_PUFF_DELAY seconds; Swipe sets it.
    /// </summary>
    private int smokePuffs = 0;
    private float trailTimer = 0.1f;
    private float TRAIL_PUFF_DELAY = 0.13f;

    public Vector3[] bodyScalingPerSkin;

    /// <summary>
    /// Set once Explode runs, so PrepareToExplode and ForceExplosion cannot arm a second fuse after
    /// the timer has returned to zero.
    /// </summary>
    protected bool exploded;
    /// <summary>
    /// Remaining fuse in seconds; zero means no fuse is running, and AddDamage only arms a new one
    /// at zero.
    /// </summary>
    private float explosionTimer;
    private Vector3 stayLastPosition = Vector3.zero;

    // Tapping stuff.
    protected Vector3 tapAnimScale = Vector3.zero;
    /// <summary>
    /// Gate for the punch-scale animation, so a new punch cannot start until OnTapAnimateCompleted
    /// reopens it.
    /// </summary>
    protected bool canTapAnimate = false;

    public bool controllable = true;

    private SpriteText damageText;

    public PackedSprite GetSprite()
    {
        return sprite;
    }

    /// <summary>
    /// Prepares a pooled instance for a new run: effects are hidden, hit flags, damage, fuse and
    /// blink state are cleared, sensors are re-enabled and tuning values are copied from the spec,
    /// so no state carries over from the car's previous use.
    /// </summary>
    public override void Init(RoadSegment segment, CarSpec data)
    {
        base.Init(segment, data);

        if (!string.IsNullOrEmpty(data.powerId))
        {
            powerValues = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(data.powerId);
        }
        Transform effects = transform.Find("effects");
        if (effects != null)
        {
            smoke = effects.Find("smoke");
            fire = effects.Find("fire");
            if (smoke != null)
            {
                smoke.gameObject.SetActive(false);
            }
            if (fire != null)
            {
                fire.gameObject.SetActive(false);
            }
        }

        // Interpolation smooths the driven car's motion; Crash turns it off again.
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

        startingSegment = segment;

        fireHydrantHit = false;
        treeHit = false;
        tramHit = false;
        damage = 0;

        exploded = false;
        explosionTimer = 0;

        blinkTimer = 0.0f;
        blinkReverse = false;

        savedByAngel = false;
        inUFOBeam = false;
        
        body = transform.FindChild("body").gameObject;
        body.transform.localScale = new Vector3(1, 1, 1);
        
        sprite = transform.FindChild("sprite").GetComponent<PackedSprite>();
        sprite.RevertToStatic();
        sprite.Color = Color.white;

        ChangeBrakeLights(false);

        canTapAnimate = true;

        ChangeBodyLayer(0);

        // The gizmo is shown at full scale only outside the showroom, and only on the car type
        // that is the target of an Assassin or Destroy challenge.
        if (transform.FindChild("select") != null)
        {
            selectGizmo = transform.FindChild("select").GetComponent<CarSelectGizmo>();
            selectGizmo.Init();
            if (!showroom)
            {
                if (GameSetup.chal.type == ChallengeType.Assassin || GameSetup.chal.type == ChallengeType.Destroy)
                {
                    if (type == GameSetup.chal.data.assassinCar)
                    {
                        selectGizmo.Show(1.0f);
                    }
                }
            }
        }

        if (backBumperReceptor != null)
            backBumperReceptor.gameObject.SetActive(true);
        if (frontBumperDetector != null)
            frontBumperDetector.gameObject.SetActive(true);

        sprite.SetColor(Color.white);
        
        damageFactor = data.damageReductionFactor;
        damageThresholdForCrash = data.crashThreshold;
		damageTresholdForExplosion = data.explosionThreshold;
        explosionDamageFactor = data.explosionDamageFactor;
        explosionForceFactor = data.explosionForceFactor;
        explosionRadiusFactor = data.explosionRadiusFactor;

        smokePuffs = 0;

        BLINK_TIME = STARTING_BLINK_TIME;
        
        // A fireball still attached from an earlier life of this pooled car is detached and handed
        // back to the object pool.
        Transform t = transform.Find("prefabFireball");
        if (t != null)
        {
            t.parent = null;
            ObjectPool.instance.PoolObject(t.gameObject);
        }

		// Registers the car as active; BeingDeleted removes it again.
		SceneGameManager.activeCars.Add (this);
    }
    protected virtual float[] GetDefaultPowerValues() { return null; }

    protected override void UpdateVehicle()
    {

        // An angel-saved or physics-paused car skips all per-frame work, including the fuse
        // countdown.
        if (savedByAngel || pausePhysics)
        {
            return;
        }

        timeSinceContact += Time.deltaTime;

        base.UpdateVehicle();

        // Fuse countdown: when it crosses zero the car explodes and the timer is pinned to zero;
        // until then the sprite blinks between white and red.
        if (explosionTimer > 0)
        {
            explosionTimer -= Time.deltaTime;
            if (explosionTimer <= 0)
            {
				Explode();
                explosionTimer = 0;
            }

            blinkTimer += Time.deltaTime;
            if (blinkReverse)
            {
                // Color.Lerp clamps its factor, so a blinkTimer already past BLINK_TIME just shows
                // the end colour until the flip below.
                sprite.Color = Color.Lerp(Color.white, Color.red, blinkTimer / BLINK_TIME);
            }
            else
            {
                sprite.Color = Color.Lerp(Color.red, Color.white, blinkTimer / BLINK_TIME);
            }
            // Each flip shortens the half-cycle by a twentieth, so the blink speeds up: 0.25 s,
            // then 0.2375 s, then about 0.2256 s.
            if (blinkTimer >= BLINK_TIME)
            {
                blinkTimer = 0;
                blinkReverse = !blinkReverse;
                BLINK_TIME -= BLINK_TIME / 20.0f;
            }
        }

        if (blackBlinkerTimer > 0)
        {
            blackBlinkerTimer -= Time.deltaTime;
            // The modulo makes the pulse repeat every BLINK_TIME seconds; e.g. with BLINK_TIME
            // 0.25 and 0.6 s left, the factor is 0.1 / 0.25 = 0.4.
            sprite.Color = Color.Lerp(Color.black, Color.white, (blackBlinkerTimer % BLINK_TIME) / BLINK_TIME);
            if (blackBlinkerTimer < 0)
            {
                blackBlinkerTimer = 0;
                sprite.Color = Color.white;
            }
        }

        // Spawns the exhaust trail one puff at a time, each with a random rotation about Z, until
        // smokePuffs reaches zero.
        if (smokePuffs > 0)
        {
            trailTimer -= Time.deltaTime;
            if (trailTimer <= 0)
            {
                GameObject exhaust = VisualEffectManager.i.ShowAndPlayEZAnim(EFFECT.TIRE_TRAIL, transform.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 359)), 0);
                exhaust.GetComponent<PackedSprite>().PlayAnim(0);
                trailTimer = TRAIL_PUFF_DELAY;
                smokePuffs--;
            }
        }

        // In crash mode a crashed car inside a UFO beam gets an impulse toward the beam centre
        // that grows with its distance; 4 units away gives 4 times MAGNET_POWER.
        if ( inUFOBeam && crashed && GameSetup.IsCrash() )
        {
            Vector3 force = UFO.MAGNET_POWER * (UFO.GetBeamCenter() - myTransform.position);
            this.rigidbody.AddForce( force, ForceMode.Impulse );   
        }
    }

    protected override void ProcessEndOfSegmentInternal()
    {
        SceneGameManager.i.OnCarReachedEndOfSegment(this);
    }

    public override void ReachEnfOfRoad()
    {
        base.ReachEnfOfRoad();
    }

    /// <summary>
    /// Ending up outside the expected position counts as a crash.
    /// </summary>
    protected override void NotInExpectedPosition()
    {
        this.Crash();
    }

    /// <summary>
    /// Its body runs only once per life. It moves the body to the CrashedCars layer, hides the
    /// Assassin target gizmo, releases a stopped car's road state and switches to free physics:
    /// drag 1, no Z movement, rotation only about Z. Sensors are turned off and the sprite is
    /// greyed.
    /// </summary>
    public virtual void Crash()
    {
        if (!crashed)
        {
            ChangeBodyLayer(LayerMask.NameToLayer("CrashedCars"));

            if (selectGizmo != null)
            {
                if (GameSetup.chal.type == ChallengeType.Assassin)
                {
                    if (type == GameSetup.chal.data.assassinCar)
                    {
                        selectGizmo.Hide();
                    }
                }
            }

            // crashed is set before RestartAfterStop so the BlinkSensors coroutine it starts sees
            // the crash and leaves the front sensor off.
            crashed = true;

            ChangeBrakeLights(false); 
            rigidbody.interpolation = RigidbodyInterpolation.None;
            DeactivateAttachedRoadSensor();

            if (segment != null)
                if (IsStopped())
                    RestartAfterStop();

            rigidbody.drag = 1;

			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

            SceneGameManager.i.OnCarCrash(this);

            if (backBumperReceptor != null)
                backBumperReceptor.gameObject.SetActive(false);
            if (frontBumperDetector != null)
                frontBumperDetector.gameObject.SetActive(false);
            
			removeFrontSensor();

            sprite.SetColor(crashHue);
        }
    }

    /// <summary>
    /// Cones are ignored entirely. A car that has not crashed yet always plays a crash sound, and
    /// an already crashed one does so half the time. Trees, hydrants and trams crash the car and
    /// count a stat once per life. Any other object not handled here crashes it if
    /// CrashOnBuildingHit allows.
    /// </summary>
    void OnCollisionEnter(Collision theCollision)
    {
        if (theCollision.gameObject.tag == "cone")
        {
            return;
        }

        if (!crashed || (crashed && UnityEngine.Random.value < 0.5f))
        {
            SolvaRaAudioManager.PlayRandomCrash();
            if (UnityEngine.Random.value < 0.5f)
                SolvaRaAudioManager.Play(hornNearMiss);
        }

        timeSinceContact = 0f;

        if (theCollision.gameObject.tag == "Tree" && !treeHit)
        {
            Crash();
            PlayerData.i.incStat(StatType.TREES_HIT, 1);
            treeHit = true;
        }
        else if (theCollision.gameObject.tag == "FireHydrant" && !fireHydrantHit)
        {
            Crash();
            PlayerData.i.incStat(StatType.FIRE_HYDRANTS_HIT, 1);
            fireHydrantHit = true;
        }
        else if (theCollision.gameObject.tag == "Tram" && !tramHit)
        {
            Crash();
            PlayerData.i.incStat(StatType.CRASHED_WITH_TRAM, 1);
            tramHit = true;
        }
        else if (theCollision.gameObject.tag == "Car")
        {
            // Both cars receive this event and apply the same rule. The car with the higher
            // damageFactor crashes; on a tie the slower one crashes; on a full tie each car
            // crashes itself, so both crash.
            Car other = theCollision.gameObject.GetComponent<Car>();
            if (this.damageFactor > other.damageFactor)
            {
                this.Crash();
            }
            else if (this.damageFactor < other.damageFactor)
            {
                other.Crash();
            }
            else if (scalarVelocity < other.scalarVelocity)
            {
                this.Crash();
            }
            else if (scalarVelocity > other.scalarVelocity)
            {
                other.Crash();
            }
            else
            {
                this.Crash();
            }
        }
        else if (CrashOnBuildingHit())
        {
            // Also reached on a repeated tree, hydrant or tram hit, since those branches need
            // their flag unset; a subclass returning false from CrashOnBuildingHit stays intact
            // here.
            Crash();
        }

        stayLastPosition = rigidbody.position;
        // Impact damage is applied for every non-cone collision and depends on relative velocity,
        // not on which branch ran above.
        UpdateCrash(theCollision.relativeVelocity, theCollision.rigidbody);
    }

    public virtual bool CrashOnBuildingHit()
    {
        return true;
    }

    /// <summary>
    /// Pushes the car away from the blast with Unity's explosion force, then adds power scaled by
    /// damageFactor; power 80 with factor 0.5 adds 40 damage.
    /// </summary>
    public virtual void ApplyExplosionDamage(Vector3 explosionPosition, float power, float force, float expReach)
    {
	    rigidbody.AddExplosionForce(force, explosionPosition, expReach);
        float newDamage = power * damageFactor;
        AddDamage(newDamage);
        if (damageText != null)
        {
            damageText.Text = damage.ToString("0");
        }
    }

    /// <summary>
    /// Two levels only: -1 below the crash threshold, 0 at or above it.
    /// </summary>
    int GetDamageLevel(float damage)
    {
        if (damage < damageThresholdForCrash)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// When the damage level changes, the sprite frame and body scale follow the new level; e.g.
    /// threshold 30, damage 25 plus 10 gives level 0, frame 0 and bodyScalingPerSkin[0]. Passing
    /// the crash threshold crashes the car, and passing the explosion threshold arms the fuse only
    /// when none is running.
    /// </summary>
    protected virtual void AddDamage(float damageToAdd)
    {
        if (body != null && GetDamageLevel(this.damage) != GetDamageLevel(this.damage + damageToAdd) // damage level has changed
                && sprite.textureAnimations.Length > 0)
        {
            int damageLevel = GetDamageLevel(this.damage + damageToAdd);
            sprite.SetFrame(damageLevel, 0);
            body.transform.localScale = bodyScalingPerSkin[damageLevel];
        }

        this.damage += damageToAdd;
        if (this.damage > this.damageThresholdForCrash && !crashed)
        {
            Crash();
        }

        // Check if reached the threshold for an explosion 
        if (this.damage > this.damageTresholdForExplosion && explosionTimer == 0)
        {
            PrepareToExplode();
        }
    }

    /// <summary>
    /// Impact damage is relative speed times 3 times damageFactor; speed 4 with factor 0.5 gives 6.
    /// </summary>
    protected virtual void UpdateCrash(Vector3 impactForceSum, Rigidbody otherRigidBody)
    {    
        float newDamage = 0;
		
		newDamage = (impactForceSum.magnitude) * 3 * damageFactor;

        AddDamage(newDamage);
        if (damageText != null)
        {
            damageText.Text = damage.ToString("0");
        }


        // A hit worth more than 2 damage may show a floating expletive effect, at most once per
        // DELAY_BETWEEN_EXPLETIVES seconds of real time.
        if (newDamage > 2.0f && ((lastExpletive + DELAY_BETWEEN_EXPLETIVES) < Time.realtimeSinceStartup))
        {
            int theType = 0;

            // Range(0, 5) yields 0 to 4, and 3 and 4 leave theType at 0, so only three draws in
            // five show an effect and restart the delay.
            switch (UnityEngine.Random.Range(0, 5))
            {
                case 0:
                    theType = 9; // EXPL_CRAP
                    break;

                case 1:
                    theType = 11; // EXPL_SON_OF_A_BITCH
                    break;

                case 2:
                    theType = 6; // EXPL_DAMN
                    break;
            }

            if (theType != 0)
            {
                VisualEffectManager.i.Show((EFFECT)theType, transform.position, Quaternion.identity, 0);
								
                lastExpletive = Time.realtimeSinceStartup;
            }
        }
    }

    protected virtual float GetExplosionPower()
    {
        // Logarithmic in mass above 1 and linear otherwise: mass 100 gives 170 * 2 = 340, and mass
        // 0.5 gives 85.
        return 170.0f * (rigidbody.mass > 1 ? Mathf.Log10(rigidbody.mass) : rigidbody.mass);
    }

    /// <summary>
    /// Marks the car exploded before crashing it, spawns the blast with this car's factors and
    /// instance ID, then notifies the scene manager and removes the car from the scene.
    /// </summary>
    protected virtual void Explode()
    {
        exploded = true;

        Crash();

        Explosion.CreateExplosion(transform.position, explosionDamageFactor, explosionRadiusFactor, explosionForceFactor, gameObject.GetInstanceID());

        SceneGameManager.i.OnCarExplosion(this);

        SceneGameManager.i.RemoveCarFromScene(this);
    }


    /// <summary>
    /// In crash mode it attaches a pooled fireball and starts the burn coroutine, but only when no
    /// fireball is attached yet, so the effects do not stack. In other modes the car is saved
    /// instead.
    /// </summary>
    protected override void OnSpecialCharacter() {
        if (GameSetup.IsCrash())
        {
            Transform fireball = transform.Find("prefabFireball");
            if (fireball == null) {
                GameObject explo = ObjectPool.instance.GetObjectForType("prefabFireball", false);

                explo.transform.parent = transform;
                explo.transform.localPosition = new Vector3(0, 0, 0.10f);
                explo.transform.localRotation = Quaternion.identity;
                                
                StartCoroutine(ApplyCharacterEffect());
            }
        }
        else {
            ForceSave();
        }
    }

    /// <summary>
    /// In crash mode only the flag is set, which lets UpdateVehicle pull the car once it has
    /// crashed; otherwise the car turns translucent and stops colliding.
    /// </summary>
    public override void OnUFOBeamEnter()
    {
        inUFOBeam = true;
        
        if( GameSetup.IsCrash() )
        {
            
        }
        else
        {
            // Save!!
            ChangeBodyLayer(LAYER_IGNORE_COLLISIONS);
            sprite.SetColor(TRANSLUCENT);

            VisualEffectManager.i.Show(EFFECT.CAR_INTO_THE_MIST, transform.position, Quaternion.identity, 0);       
            SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.ufoSaveCarGoingEthereal);
        }
    }

    public override void OnUFOBeamExit()
    {
        // Ignores an exit that had no matching enter, which would otherwise replay the effect and
        // reset layer and colour.
        if (!inUFOBeam)
        {
            return;
        }

        inUFOBeam = false;
        
        if( GameSetup.IsCrash() )
        {
        }
        else
        {
            ChangeBodyLayer(0);
            sprite.SetColor(Color.white);
            VisualEffectManager.i.Show(EFFECT.CAR_INTO_THE_MIST, transform.position, Quaternion.identity, 0);
            SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.ufoSaveCarGoingBackToNormal);
        }
    }

    private static readonly Color TRANSLUCENT = new Color(1,1,1, 0.2f);

    /// <summary>
    /// Ignored if either car is in a UFO beam. It only counts when the other car is on a different
    /// segment that this one does not lead into, which means crossing traffic rather than the car
    /// ahead.
    /// </summary>
    protected override void OnCloseCall(Collider collider)
    {
        BaseVehicle bv = collider.gameObject.transform.parent.GetComponent<BaseVehicle>();
        if (inUFOBeam || (bv is Car && (bv as Car).inUFOBeam))
        {
            return;
        }

        if ((bv.segment != segment) && !segment.leadsTo(bv.segment))
        {
            // Midpoint between the two cars; the other at x 0 and this one at x 4 gives x 2.
            Vector3 pointOfAction = collider.transform.position + (transform.position - collider.transform.position) / 2;

            GameObject thePrefab = VisualEffectManager.i.Show(UnityEngine.Random.value < 0.5f ? EFFECT.LASER : EFFECT.FIREBALL, pointOfAction, Quaternion.identity, 0);
            
            Punch(0.5f);
            collider.transform.parent.GetComponent<Car>().Punch(0.5f);

            SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.nearMiss);
            
            InGameCashManager.OnCloseCall(pointOfAction);
        }
    }

    /// <summary>
    /// Restarts the car, sets savedByAngel so UpdateVehicle stops, disables collisions and leaves
    /// the rest to WaitForAngelToComplete.
    /// </summary>
    protected void ForceSave()
    {
        RestartAfterStop();

        savedByAngel = true;

        if (selectGizmo != null)
        {
            selectGizmo.Hide();
        }

        SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.angelicSave, 0.5f);

        ChangeBodyLayer(LAYER_IGNORE_COLLISIONS);

        StartCoroutine(WaitForAngelToComplete());
    }

    /// <summary>
    /// Burns 70 * damageFactor damage per second of unpaused time for 1.5 s, 105 in total at factor
    /// 1, then returns the fireball to the pool.
    /// </summary>
    private IEnumerator ApplyCharacterEffect()
    {
        float timer = 1.5f;
        while (timer > 0)
        {
            if (!pausePhysics)
            {
                timer -= Time.deltaTime;
                AddDamage(70 * Time.deltaTime * damageFactor);
            }
            yield return null;
        }
        Transform fireball = transform.Find("prefabFireball");
        if(fireball != null)
        {
            fireball.parent = null;
            ObjectPool.instance.PoolObject(fireball.gameObject);
        }
    }

    /// <summary>
    /// Returns an attached fireball to the pool and stops the burn, fade and sensor coroutines so
    /// they do not act on a recycled car. It then unregisters the car from activeCars.
    /// </summary>
    public override void BeingDeleted()
    {
        base.BeingDeleted();
        Transform fireball = transform.Find("prefabFireball");
        if (fireball != null)
        {
            fireball.parent = null;
            ObjectPool.instance.PoolObject(fireball.gameObject);
        }
        StopAllCoroutines();
		if (SceneGameManager.activeCars.Contains (this))
		{
			SceneGameManager.activeCars.Remove(this);
		}
    }

    /// <summary>
    /// Fades the sprite to clear over 0.5 s, then reports the car as having reached both its
    /// segment end and the road end.
    /// </summary>
    protected IEnumerator WaitForAngelToComplete()
    {
        VisualEffectManager.i.Show(EFFECT.FALL_TO_HEAVEN, transform.position, Quaternion.identity, 0);
        FadeSprite.Do(this.GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 0.5f);

        yield return new WaitForSeconds(0.5f);

        SceneGameManager.i.OnCarReachedEndOfSegment(this);
        ReachEnfOfRoad();
    }

    /// <summary>
    /// Arms a random 2.5 to 3.5 s fuse and shows fire. blinkTimer starts at a sixth of it, e.g. 0.5
    /// s for a 3 s fuse, which already exceeds BLINK_TIME, so the first frame flips the blink.
    /// </summary>
    private void PrepareToExplode()
    {
        if (!exploded && explosionTimer == 0)
        {
            if (fire != null)
                fire.gameObject.SetActive(true);

            explosionTimer = UnityEngine.Random.Range(2.5f, 3.5f);

            blinkTimer = explosionTimer / 6;
        }
    }

    /// <summary>
    /// Sets the fuse to t even while one is running, unless the car has already exploded.
    /// </summary>
    public void ForceExplosion(float t)
    {
        if (!exploded)
        {
            explosionTimer = t;
            blinkTimer = explosionTimer / 6;
        }
    }
    
    public override void RestartAfterStop()
    {
        base.RestartAfterStop();
        StartCoroutine(BlinkSensors());
    }
    /// <summary>
    /// Removes the front sensor and bumper detector for two frames before restoring them.
    /// </summary>
    private IEnumerator BlinkSensors()
    {
        removeFrontSensor();

        if (frontBumperDetector != null)
            frontBumperDetector.gameObject.SetActive(false);

        yield return null;
        yield return null;
        // A car that crashed meanwhile keeps its sensors off.
        if (crashed)
            yield break;
        AddFrontSensor();

        if (frontBumperDetector != null)
            frontBumperDetector.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles between stopping and restarting; a crashed or uncontrollable car only shows the
    /// no-control effect.
    /// </summary>
    public override void Tap()
    {
        if (!controllable || crashed)
        {
            ShowNoControl();
            return;
        }

        bypassPowerThrottle = true;
        if (canTapAnimate && !crashed)
            Punch(0.5f);

        if (IsStopped())
        {
			RestartAfterStop();
        }
        else
        {
			Stop(5.0f);
        }
    }

	/// <summary>
	/// Accelerates the car and queues exhaust puffs; Range(5, 6) on ints always gives 5. A swipe on
	/// a crashed car is also reported to BadSwipeManager.
	/// </summary>
	public override void Swipe()
	{
		if (!controllable || crashed)
		{
            if(crashed)
            {
                BadSwipeManager.ins.OnCrashedInteraction();
            }

			ShowNoControl();
			return;
		}

        bypassPowerThrottle = true;

        if (canTapAnimate && !crashed)
            Punch(0.5f);

		if (!crashed)
		{
			Accelerate();
		}

        smokePuffs = UnityEngine.Random.Range(5, 6);
    }

    /// <summary>
    /// Unlike Tap, this is not blocked by crashed. The power is used only if PowerManager allows
    /// it: in crash mode the car then explodes unless it is the Destroy target, and in other modes
    /// it is saved. The feedback effect appears either way and is told whether the power was used.
    /// It is shifted 5 units along negative z and raised 0.75 more on failure.
    /// </summary>
    public void DoubleTap()
    {
        if (!controllable)
        {
            ShowNoControl();
            return;
        }

        bool powerUse = PowerManager.UseDoubleTapIfPossible();

        if (powerUse)
        {
            PlayerData.i.GetStat(StatType.DOUBLE_TAP_CAR).increase(1);
            if( GameSetup.IsCrash() )
            {
                if (GameSetup.chal.type != ChallengeType.Destroy || GameSetup.chal.data.assassinCar != type)
                {
                    Explode();
                }
            }
            else
            {
                ForceSave();
            }
        }
        GameObject fx = VisualEffectManager.i.Show((EFFECT)(powerUse ? 27 : 27), transform.position, Quaternion.identity, 0); // EXCL POINT
        if (fx != null)
        {
            fx.GetComponent<DoubleTapVisual>().UpdateState(powerUse);
            fx.transform.Translate(0, 0, -5f);
            if (!powerUse)
            {
                fx.transform.Translate(0, 0.75f, 0);
            }
        }
    }

    protected void ShowNoControl()
    {
        // Parented to the car so the effect follows it.
        GameObject noControl = VisualEffectManager.i.Show((EFFECT)26, transform.position, Quaternion.identity, 0); 
        noControl.transform.parent = transform;
    }

    /// <summary>
    /// Scales the sprite toward target and back over 0.5 s; further punches are ignored until the
    /// animation completes.
    /// </summary>
    protected override void Punch(float target)
    {
        if (canTapAnimate)
        {   
            tapAnimScale.x = tapAnimScale.y = tapAnimScale.z = target;
            PunchScale.Do(sprite.gameObject, tapAnimScale, 0.5f, 0.0f, null, OnTapAnimateCompleted);
            canTapAnimate = false;
        }
    }

    public void OnTapAnimateCompleted(EZAnimation anim)
    {
        canTapAnimate = true;
    }

    /// <summary>
    /// Creates the damage label once, as a child at local z -21; later calls only reset its text to
    /// 0.
    /// </summary>
    public void AddDamageText()
    {
        if (damageText == null)
        {
            GameObject textObj = new GameObject("damage text");
            textObj.transform.parent = transform;
            textObj.transform.localPosition = new Vector3(0,0,-21);
            textObj.transform.rotation = Quaternion.identity;
            damageText = textObj.AddComponent<SpriteText>();
            damageText.Text = damage.ToString("0");
            damageText.SetCharacterSize(0.3f);
            damageText.CharacterSpacing = 0.8f;
        }
        else
        {
            damageText.Text = "0";
        }
    }
    protected void ChangeBodyLayer(int layer)
    {
        body.gameObject.SetLayerRecursively(layer);
    }

    /// <summary>
    /// Does nothing once the car has crashed or before the sprite has been found.
    /// </summary>
    protected override void ChangeBrakeLights(bool visible)
    {
        if (crashed || sprite == null)
        {
            return;
        }

        Transform brakeLights = sprite.gameObject.transform.Find("lights");
        if (brakeLights != null)
        {
            brakeLights.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Places the car from a saved prop: position from pos, a rotation of rot degrees about world
    /// Z, and damage set directly, so no crash or fuse is triggered.
    /// </summary>
    public void ApplyProp(Prop p)
    {
        myTransform.position = new Vector3((float)p.pos[0],(float)p.pos[1],(float)p.pos[2]);
        myTransform.rotation = Quaternion.identity;
        myTransform.Rotate(0,0,(float)p.rot, Space.World);
        damage = (float)p.dam;
    }

    public virtual int GetScoreValue()
    {
       return 1;
    }
}
