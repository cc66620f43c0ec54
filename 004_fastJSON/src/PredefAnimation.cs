/*
 * Stores named groups of tween descriptors for a component and replays them on demand through
 * AnimatePosition, AnimateScale and FadeSprite. The Add methods build a descriptor whose ANIM_TYPE
 * matches its class and append it to the group named by their first argument, creating the group
 * if needed. Play looks a group up by name and dispatches each descriptor on its type. It can
 * reverse the from and to values, or jump straight to the end value without tweening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PredefAnimation : MonoBehaviour {
	/// <summary>
	/// Same string as the "bring in" group that ExpletiveAnim registers and plays.
	/// </summary>
	public const string BRING_IN = "bring in";
	public const string DISMISS = "dismiss";
    

	/// <summary>
	/// Holds the tween settings shared by every kind; the two delegates are stored here and
	/// forwarded unchanged to the EZAnimation Do calls.
	/// </summary>
	public abstract class AnimDescriptor
	{
		public Object target;
		public EZAnimation.ANIM_TYPE type;
		public EZAnimation.ANIM_MODE mode;
		public EZAnimation.Interpolator easing;
		public float duration;
		public float delay;
		public EZAnimation.CompletionDelegate onComplete;
		public EZAnimation.CompletionDelegate onStart;

		/// <summary>
		/// The time argument is stored as duration.
		/// </summary>
		public AnimDescriptor(Object target, EZAnimation.ANIM_TYPE type, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator easing, float time, float delay, EZAnimation.CompletionDelegate onStart, 
			EZAnimation.CompletionDelegate onComplete)
		{
			this.target = target;
			this.type = type;
			this.mode = mode;
			this.easing = easing;
			this.duration = time;
			this.delay = delay;
			this.onStart = onStart;
			this.onComplete = onComplete;
		}
	}

	/// <summary>
	/// Holds the start and end vectors for both Translate and Scale; which of the two applies is
	/// decided by type, not by the class.
	/// </summary>
	public class VectorAnimDescriptor : AnimDescriptor
	{
		public Vector3 valFrom;
		public Vector3 valTo;


		public VectorAnimDescriptor(Object target, EZAnimation.ANIM_TYPE type, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator easing, Vector3 valFrom, Vector3 valTo, float time, float delay, EZAnimation.CompletionDelegate onStart, 
			EZAnimation.CompletionDelegate onComplete) :	base(target, type, mode, easing, time, delay, onStart, onComplete)
		{
			this.valFrom = valFrom;
			this.valTo = valTo;
		}
	}

	/// <summary>
	/// AddFade is the only creator here, and it pairs this class with FadeSprite, which is the type
	/// DoFade casts for.
	/// </summary>
	public class ColorAnimDescriptor : AnimDescriptor
	{
		public Color valFrom;
		public Color valTo;

		public ColorAnimDescriptor(Object target, EZAnimation.ANIM_TYPE type, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator easing, Color valFrom, Color valTo, float time, float delay, EZAnimation.CompletionDelegate onStart, 
			EZAnimation.CompletionDelegate onComplete) :	base(target, type, mode, easing, time, delay, onStart, onComplete)
		{
			this.valFrom = valFrom;
			this.valTo = valTo;
		}
	}
	
	/// <summary>
	/// Maps a group name to its descriptors in insertion order, and Play starts the tweens in that
	/// order.
	/// </summary>
	private Dictionary<string, List<AnimDescriptor>> dicAnim = new Dictionary<string, List<AnimDescriptor>>();
	
	/// <summary>
	/// Returns the live dictionary rather than a copy, so edits made by callers change what Play
	/// runs.
	/// </summary>
	public Dictionary<string, List<AnimDescriptor>> GetAnimationDictionary()
	{
		return this.dicAnim;
	}

    public void Play(string name, bool forward = true, bool applyImmediate = false)
    {
        // An unknown name returns silently, so playing before a group is registered does nothing.
        if (!dicAnim.ContainsKey (name))
            return;

        List<AnimDescriptor> lstAnimDesc = dicAnim [name];
        foreach (AnimDescriptor baseDesc in lstAnimDesc)
        {
            // Types other than Translate, Scale and FadeSprite are skipped without error.
            switch (baseDesc.type)
            {
                case EZAnimation.ANIM_TYPE.Translate:
                    this.DoTranslate (baseDesc, forward, applyImmediate);
                    break;
                case EZAnimation.ANIM_TYPE.Scale:
                    this.DoScale (baseDesc, forward, applyImmediate);
                    break;
			case EZAnimation.ANIM_TYPE.FadeSprite:
                    this.DoFade (baseDesc, forward, applyImmediate);
                    break;
            }
        }
    }

	/// <summary>
	/// Dictionary.Add throws if the name already exists, unlike AddToDic, which reuses the group;
	/// an empty group plays nothing.
	/// </summary>
	public void AddNewGroup(string name)
	{
		this.dicAnim.Add (name, new List<AnimDescriptor> ());
	}

	public void AddTranslate(string name, GameObject target, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator easing, Vector3 valFrom, Vector3 valTo, float time, float delay = 0, EZAnimation.CompletionDelegate onStart = null, EZAnimation.CompletionDelegate onComplete = null)
	{
		// The target is stored as an Object, and DoTranslate later casts it back to GameObject.
		this.AddToDic (name, new VectorAnimDescriptor (target, EZAnimation.ANIM_TYPE.Translate, mode, easing, valFrom, valTo, time, delay, onStart, onComplete));
	}

    public void AddScale(string name, GameObject target, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator easing, Vector3 valFrom, Vector3 valTo, float time, float delay = 0, EZAnimation.CompletionDelegate onStart = null, EZAnimation.CompletionDelegate onComplete = null)
	{
		this.AddToDic (name, new VectorAnimDescriptor (target, EZAnimation.ANIM_TYPE.Scale, mode, easing, valFrom, valTo, time, delay, onStart, onComplete));
	}
	/// <summary>
	/// Takes a SpriteRoot because DoFade calls SetColor on it.
	/// </summary>
	public void AddFade(string name, SpriteRoot target, EZAnimation.ANIM_MODE mode, EZAnimation.Interpolator easing, Color valFrom, Color valTo, float time, float delay = 0, EZAnimation.CompletionDelegate onStart = null, EZAnimation.CompletionDelegate onComplete = null)
	{
		this.AddToDic (name, new ColorAnimDescriptor (target, EZAnimation.ANIM_TYPE.FadeSprite, mode, easing, valFrom, valTo, time, delay, onStart, onComplete));
	}
	private void AddToDic(string name, AnimDescriptor desc)
	{
		// Creating the list on first use lets the Add methods work without AddNewGroup; repeated
		// calls with the same name append, so registering twice plays both copies.
		if (!this.dicAnim.ContainsKey (name))
			this.dicAnim.Add (name, new List<AnimDescriptor> ());
		this.dicAnim [name].Add (desc);
    }
	
    private void DoTranslate(AnimDescriptor baseDesc, bool forward, bool applyImmediate)
	{
		// The cast depends on the Add methods pairing Translate with VectorAnimDescriptor; a
		// mismatched entry put in through the live dictionary would throw InvalidCastException.
		VectorAnimDescriptor desc = (VectorAnimDescriptor)baseDesc;
		// Reverse play swaps the ends: with forward false the tween runs from valTo back to
		// valFrom.
		Vector3 uiFrom = forward ? desc.valFrom : desc.valTo;
		Vector3 uiTo = forward ? desc.valTo : desc.valFrom;
		// Immediate mode writes the end value (valFrom when reversed) to localPosition and returns
		// without a tween, so onStart and onComplete are not called.
		if (applyImmediate)
		{
			(desc.target as GameObject).transform.localPosition = uiTo;
			return;
		}
		AnimatePosition.Do (desc.target as GameObject, desc.mode, uiFrom, uiTo, desc.easing, desc.duration, desc.delay, desc.onStart, desc.onComplete);
    }
	
    /// <summary>
    /// Mirrors DoTranslate, but writes localScale and starts AnimateScale.
    /// </summary>
    private void DoScale(AnimDescriptor baseDesc, bool forward, bool applyImmediate)
	{
		VectorAnimDescriptor desc = (VectorAnimDescriptor)baseDesc;
		Vector3 uiFrom = forward ? desc.valFrom : desc.valTo;
		Vector3 uiTo = forward ? desc.valTo : desc.valFrom;
		if (applyImmediate)
		{
			(desc.target as GameObject).transform.localScale = uiTo;
			return;
		}
		AnimateScale.Do (desc.target as GameObject, desc.mode, uiFrom, uiTo, desc.easing, desc.duration, desc.delay, desc.onStart, desc.onComplete);
	}
	
    private void DoFade(AnimDescriptor baseDesc, bool forward, bool applyImmediate)
    {
        ColorAnimDescriptor desc = (ColorAnimDescriptor)baseDesc;
		// Fades swap ends for reverse play like the vector steps.
		Color uiFrom = forward ? desc.valFrom : desc.valTo;
		Color uiTo = forward ? desc.valTo : desc.valFrom;
		if (applyImmediate)
		{
			(desc.target as SpriteRoot).SetColor(uiTo);
			return;
		}
        // Right after the fade is started, the sprite's color is set to uiFrom.
        FadeSprite.Do(desc.target as SpriteRoot, desc.mode, uiFrom, uiTo, desc.easing, desc.duration, desc.delay, desc.onStart, desc.onComplete);
        (desc.target as SpriteRoot).SetColor(uiFrom);
    }
	

}
