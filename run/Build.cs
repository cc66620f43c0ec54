// Small helpers that the scene and prefab builders share: objects, labels, buttons and named dialogs, made as a
// scene file would hold them (the builders set the inspector fields; Awake runs when the builder returns).
using UnityEngine;

public static class Build
{
	public static GameObject Go(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent)
	{
		return Add<UILabel>(name, parent);
	}

	// A clickable NGUI button: a click (SendMessage("OnClick")) calls functionName on target.
	public static GameObject Button(string name, Transform parent, GameObject target, string functionName)
	{
		UIButtonMessage message = Add<UIButtonMessage>(name, parent);
		message.target = target;
		message.functionName = functionName;
		return message.gameObject;
	}

	// A dialog found by name through DialogHelper, with its text and its OK, Yes and No buttons.
	public static T Dialog<T>(string dialogName, Transform parent) where T : DialogHelper
	{
		T dialog = Add<T>("dialog " + dialogName, parent);
		dialog.dialogName = dialogName;
		Label("text", dialog.transform);
		DialogButtonFor("button ok", dialog, "OnButtonOk");
		DialogButtonFor("button yes", dialog, "OnButtonYes");
		DialogButtonFor("button no", dialog, "OnButtonNo");
		return dialog;
	}

	static void DialogButtonFor(string name, DialogHelper dialog, string functionName)
	{
		GameObject button = Button(name, dialog.transform, dialog.gameObject, functionName);
		button.AddComponent<DialogButton>();
		Label("Label", button.transform);
		Add<UISprite>("Background", button.transform);
	}
}
