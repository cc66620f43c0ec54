/*
 * Plain data holder bundling a Texture2D, TextureAnim, EZTransitionList and label string; it has
 * no behavior.
 */
using UnityEngine;

public class ASCSEInfo
{
	public Texture2D tex;
	public TextureAnim stateObj;
	public EZTransitionList transitions;
	public string stateLabel;

	public ASCSEInfo() {}
}
