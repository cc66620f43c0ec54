// What a player does in the Play scene, shared by the play and powers tests: touches through the EZ GUI input
// delegate, clicks, dialogs answered, and frames run until something happens.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public static class Player
{
	// Runs frames, answering OK to what the game says and No to what it offers, until the condition holds.
	public static bool Until(Func<bool> cond, float seconds)
	{
		for (int f = 0; f < seconds / EngineHost.frameTime; f++)
		{
			if (cond())
				return true;
			Answer("button ok");
			Answer("button no");
			EngineHost.Frame();
		}
		return cond();
	}

	// Answers the open dialog, or closes the new-car reveal, with that button.
	public static void Answer(string button)
	{
		foreach (DialogHelper d in UnityEngine.Object.FindObjectsOfType<DialogHelper>())
			if (d.transform.Find(button) != null && d.transform.Find(button).gameObject.activeInHierarchy)
			{
				Click(d.transform.Find(button).gameObject);
				EngineHost.RunSeconds(0.5f);
				return;
			}
		if (Find("CarReveal/" + button) != null)
			Click("CarReveal/" + button);
	}

	public static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path.Split('/')[0]);
		if (go != null && path.Contains('/'))
		{
			Transform t = go.transform.Find(path.Substring(path.IndexOf('/') + 1));
			go = t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}
		return go;
	}

	public static void Click(string path) { Click(Find(path)); }

	public static void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		EngineHost.Frame();
	}

	public static Car[] OnScreen(Func<Car, bool> fits)
	{
		return SceneGameManager.activeCars.Where(c => Mathf.Abs(c.transform.position.x) < 6.4f && Mathf.Abs(c.transform.position.y) < 3.84f && fits(c)).ToArray();
	}

	public static Car Wait(Func<Car, bool> fits)
	{
		Assert.True(Until(() => OnScreen(fits).Length > 0, 30));
		return OnScreen(fits)[0];
	}

	public static void Touch(POINTER_INFO.INPUT_EVENT evt, Vector3 world)
	{
		POINTER_INFO p = new POINTER_INFO();
		p.evt = evt;
		p.devicePos = Camera.allCameras[0].WorldToScreenPoint(world);
		UIManager.DeliverTouch(p);
	}

	public static void Tap(Car car)
	{
		Touch(POINTER_INFO.INPUT_EVENT.PRESS, car.transform.position);
		Touch(POINTER_INFO.INPUT_EVENT.RELEASE, car.transform.position);
	}

	public static void DoubleTap(Car car)
	{
		Tap(car);
		EngineHost.Frame();
		Tap(car);
		EngineHost.Frame();
	}

	public static void Stall(Func<Car, bool> fits)
	{
		Car car = SceneGameManager.activeCars.FirstOrDefault(c => !c.crashed && !c.IsStopped() && c.transform.position.magnitude < 0.7f && fits(c));
		if (car != null)
			Tap(car);
	}

	static int green;
	public static float switchAt;

	public static int Axis(Car c) { return Mathf.Abs(c.segment.GetCosAt(0f)) > 0.5f ? 0 : 1; }

	// A good player, as a traffic light: lets one road cross at a time, holding the other road's cars before the
	// crossing, and switches when the crossing is clear.
	public static void Cop()
	{
		Car[] cars = SceneGameManager.activeCars.Where(c => !c.crashed && c.segment != null).ToArray();
		bool entering = false;
		foreach (Car c in cars)
		{
			float left = c.segment.Length() - c.segmentDistanceCovered;
			if (Axis(c) == green && (c.segment.name.EndsWith(" in") ? left < 1.6f : c.segmentDistanceCovered < 3.2f))
				entering = true;
		}
		if (Time.time > switchAt && !entering)
		{
			green = 1 - green;
			switchAt = Time.time + 4f;
			foreach (Car c in cars)
				if (Axis(c) == green && c.IsStopped())
					Tap(c);
		}
		foreach (Car c in cars)
			if (Axis(c) != green && c.segment.name.EndsWith(" in") && c.segment.Length() - c.segmentDistanceCovered < 1.5f && !c.IsStopped())
				Tap(c);
	}
}
