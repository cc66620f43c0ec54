// Stand-in for EZ GUI's controls and input (POINTER_INFO, EZInputDelegate, IUIObject, UIButtonBase,
// UIManager, UIScrollList, UIListItemContainer, UIPanelManager): controls keep the input delegates
// the game registers; the host delivers a touch to them with UIManager.DeliverTouch.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public Vector3 devicePos;
	public int id;
	/// <summary>
	/// The control the pointer is on; null sends the touch to every control.
	/// </summary>
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	void AddInputDelegate(EZInputDelegate del);

	void SetInputDelegate(EZInputDelegate del);

	/// <summary>
	/// Hands the pointer to the registered delegates, in the order they were added.
	/// </summary>
	void OnInput(ref POINTER_INFO ptr);
}

public class UIButtonBase : MonoBehaviour, IUIObject
{
	EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
		UIManager.Register(this);
	}

	/// <summary>
	/// Replaces every delegate registered before.
	/// </summary>
	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
		UIManager.Register(this);
	}

	public void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null) inputDelegate(ref ptr);
	}
}

public static class UIManager
{
	static readonly List<UIButtonBase> controls = new List<UIButtonBase>();

	internal static void Register(UIButtonBase control)
	{
		if (!controls.Contains(control)) controls.Add(control);
	}

	/// <summary>
	/// Delivers a touch as EZ GUI would: to ptr.targetObj, or when that is null to every live
	/// control that is active and enabled.
	/// </summary>
	public static void DeliverTouch(POINTER_INFO ptr)
	{
		if (ptr.targetObj != null)
		{
			ptr.targetObj.OnInput(ref ptr);
			return;
		}
		controls.RemoveAll(c => c == null);
		foreach (UIButtonBase c in controls.ToArray())
		{
			if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
			POINTER_INFO p = ptr;
			p.targetObj = c;
			c.OnInput(ref p);
		}
	}
}

public class UIListItemContainer : MonoBehaviour
{
}

public class UIScrollList : MonoBehaviour
{
	/// <summary>
	/// Makes a copy of the prefab and appends it to the list.
	/// </summary>
	public UIListItemContainer CreateItem(GameObject prefab)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		UIListItemContainer item = go.GetComponent<UIListItemContainer>();
		if (item == null) item = go.AddComponent<UIListItemContainer>();
		return item;
	}
}

public class UIPanelManager : MonoBehaviour
{
}
