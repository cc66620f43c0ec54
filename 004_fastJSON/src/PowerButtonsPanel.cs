/*
 * Slides this panel with its TweenPosition: BringIn enables and plays it forward, Dismiss reverses
 * it, both through the instance Awake stores.
 */
using UnityEngine;

public class PowerButtonsPanel : MonoBehaviour 
{
    private static PowerButtonsPanel ins;

	private void Awake()
	{
		ins=this;
	}

	private void Start()
	{
        
	}

    public static void BringIn()
    {
        ins.GetComponent<TweenPosition>().enabled = true;
        ins.GetComponent<TweenPosition>().Play(true);
    }

    public static void Dismiss()
    {
        ins.GetComponent<TweenPosition>().Play(false);
    }

}
