// Stand-in for NGUI's input and layout scripts (UICamera, UIButtonMessage, UIImageButton, UISlider,
// UIScrollView, UIDragScrollView, UIDraggableCamera, UIDragCamera, UITable): they hold their values;
// a click reaches a button as SendMessage("OnClick") and UIButtonMessage forwards it to its target.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// One touch or mouse button as NGUI tracks it.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
		public GameObject pressed;
	}

	public static GameObject genericEventHandler;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
}

public class UISlider : MonoBehaviour
{
	public int numberOfSteps;
	float mValue = 1f;

	/// <summary>
	/// 0..1; with two or more steps the value snaps to the nearest step.
	/// </summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			mValue = v;
		}
	}

	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	/// <summary>
	/// Bounds of the widgets directly under the view, in its local space.
	/// </summary>
	public Bounds bounds
	{
		get
		{
			bool any = false;
			float x0 = 0f, x1 = 0f, y0 = 0f, y1 = 0f;
			foreach (Transform t in transform)
			{
				UIWidget w = t.GetComponent<UIWidget>();
				if (w == null) continue;
				float hw = Mathf.Abs(w.width * t.localScale.x) * 0.5f, hh = Mathf.Abs(w.height * t.localScale.y) * 0.5f;
				Vector3 p = t.localPosition;
				x0 = any ? Mathf.Min(x0, p.x - hw) : p.x - hw;
				x1 = any ? Mathf.Max(x1, p.x + hw) : p.x + hw;
				y0 = any ? Mathf.Min(y0, p.y - hh) : p.y - hh;
				y1 = any ? Mathf.Max(y1, p.y + hh) : p.y + hh;
				any = true;
			}
			Vector3 min = new Vector3(x0, y0, 0f), max = new Vector3(x1, y1, 0f);
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	/// <summary>
	/// Scrolls back to the start of the content.
	/// </summary>
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UITable : MonoBehaviour
{
	/// <summary>
	/// Stacks the active children top to bottom, each taking its widget's height.
	/// </summary>
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(0f, y, t.localPosition.z);
			UIWidget w = t.GetComponent<UIWidget>();
			if (w != null) y -= w.height * t.localScale.y;
		}
	}
}
