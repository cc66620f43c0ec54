using UnityEngine;
using System.Collections;

/// <summary>
/// Short message over the showroom; shows the label for showTime seconds, a new message replaces the
/// current one.
/// </summary>
public class ShowroomMessage : MonoBehaviour {

	private static ShowroomMessage ins;

	public UILabel label;
	public float showTime = 2f;

	void Awake()
	{
		ins = this;
	}

	void Start()
	{
		label.gameObject.SetActive(false);
	}

	public static void ShowMessage(string text)
	{
		ins.StopAllCoroutines();
		ins.StartCoroutine(ins.Show(text));
	}

	IEnumerator Show(string text)
	{
		label.text = text;
		label.gameObject.SetActive(true);
		yield return new WaitForSeconds(showTime);
		label.gameObject.SetActive(false);
	}
}
