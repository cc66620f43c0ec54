/*
 * Shows a pulsing selection marker whose x and y scale ping-pong a tenth below and above their
 * starting values, times a factor; from scale 1 at factor 1 that is (0.9, 0.9, 1) to (1.1, 1.1,
 * 1). Hide deactivates it and stops the animation.
 */
using UnityEngine;

public class CarSelectGizmo : MonoBehaviour {

    private Vector3 scaleFrom;
    private Vector3 scaleTo;
    private EZAnimation anim;
    private Vector3 originalScale;

    void Awake()
    {
        originalScale = transform.localScale;
        scaleFrom = transform.localScale + new Vector3(-0.1f, -0.1f, 0);
        scaleTo = transform.localScale + new Vector3(0.1f, 0.1f, 0);
    }

	public void Init () {
        Hide();
    }

    public void Show(float scaleFactor)
    {
        gameObject.SetActive(true);
        anim = AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.FromTo, scaleFrom * scaleFactor, scaleTo * scaleFactor, new EZAnimation.Interpolator(EZAnimation.linear), -0.5f);
        anim.pingPong = true;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        if (anim != null)
        {
            anim.Stop();
        }
    }
}
