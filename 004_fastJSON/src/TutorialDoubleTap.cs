/*
 * A tutorial dialog that teaches the double tap. When it is shown, it fills in the gift amount and
 * an explanation that depends on the challenge type. Once its intro animation finishes, it loops a
 * demo: a finger taps twice with a growing ripple, and then the car's tint animates. Awake calls
 * AddToDictionary and Start calls Init, both inherited from DialogHelper.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class TutorialDoubleTap : DialogHelper {
    public UILabel labelGift;

    public UILabel labelExplanation;

    public GameObject finger;

    public GameObject car;

    public GameObject tap;

    public UISprite tapSprite;

    public UISprite carSprite;

    private void Awake() {
        AddToDictionary();
    }

    private void Start() {
        Init();
    }

    public override void CallInDone(EZAnimation anim) {
        base.CallInDone(anim);
        StartCoroutine(Animate());
    }

    public override void PreCallOut(EZAnimation anim) {
        base.PreCallOut(anim);
        StopCoroutine("Animate");
    }

    /// <summary>
    /// Each pass runs two taps of 0.3 + 0.3 s, then the car tint and a 1 s wait, so one cycle lasts
    /// about 2 × 0.6 + 1 = 2.2 s.
    /// </summary>
    private IEnumerator Animate() {
        int count = 0;
        var handScale = new Vector3(1.2f, 1.2f, 1f);
        var tapFrom = new Vector3(1f, 1f, 1f);
        var tapTo = new Vector3(3f, 3f, 1f);
        // The rest position is captured once, so each tap resets to it instead of drifting with
        // the position animation.
        Vector3 handPos = finger.transform.localPosition;
        tapSprite.GetComponent<TweenColor>().duration = 0.3f;
        while (count < 999) {
            int tapCount = 0;
            carSprite.color = Color.white;
            while (tapCount < 2) {
                finger.transform.localScale = handScale;
                finger.transform.localPosition = handPos;
                finger.SetActive(true);
                EZAnimation animFingerScale = AnimateScale.Do(finger, EZAnimation.ANIM_MODE.FromTo, handScale, Vector3.one, new EZAnimation.Interpolator(EZAnimation.linear), -0.3f);
                // The finger slides from 50 units up and right of its rest position back to that
                // position, while shrinking from scale 1.2 to 1; pingPong makes both animations
                // reverse.
                EZAnimation animFingerPos = AnimatePosition.Do(finger, EZAnimation.ANIM_MODE.FromTo, finger.transform.localPosition + new Vector3(50f, 50f, 0f), finger.transform.localPosition, new EZAnimation.Interpolator(EZAnimation.linear), -0.3f);
                animFingerScale.pingPong = true;
                animFingerPos.pingPong = true;
                // The ripple appears only after the finger has moved for 0.3 s.
                yield return new WaitForSeconds(0.3f);
                tap.SetActive(true);
                // The ripple grows from scale 1 to 3 over 0.3 s while its colour tween restarts.
                AnimateScale.Do(tap, EZAnimation.ANIM_MODE.FromTo, tapFrom, tapTo, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f);
                tapSprite.GetComponent<TweenColor>().Reset();
                tapSprite.GetComponent<TweenColor>().enabled = true;
                yield return new WaitForSeconds(0.3f);
                tap.SetActive(false);
                // Both finger animations are stopped before the next tap, so the next iteration
                // can reset scale and position and start fresh ones.
                animFingerScale.Stop();
                animFingerPos.Stop();
                tapCount++;
            }

            finger.SetActive(false);
            carSprite.GetComponent<TweenColor>().Reset();
            carSprite.GetComponent<TweenColor>().duration = 0.5f;
            carSprite.GetComponent<TweenColor>().enabled = true;
            yield return new WaitForSeconds(1f);
        }
    }

    protected override void Show(string[] text, DialogType type, DialogResponseDelegate callback, bool slowText = false, float delayButtons = -1f, bool animateIn = true) {
        // Without the DOUBLE_TAP item there is no gift amount to show, so the dialog is skipped
        // entirely.
        Item item = ItemMaster.DOUBLE_TAP;
        if (item == null) {
            return;
        }

        // animateIn is always passed as true, whatever the caller gave.
        base.Show(text, type, callback, slowText, delayButtons, true);
        finger.SetActive(false);
        tap.SetActive(false);
        // Replaces the __NUMBER__ placeholder in the label with the item's give amount.
        labelGift.text = labelGift.text.Replace("__NUMBER__", item.data.amountToGive.ToString());
        // Assassin and Crash challenges clear the explanation, and Save and Survival get the
        // localized double-tap text. Any other type leaves the label unchanged.
        switch (GameSetup.chal.type) {
            case ChallengeType.Assassin:
            case ChallengeType.Crash:
                labelExplanation.text = string.Empty;
                break;
            case ChallengeType.Save:
            case ChallengeType.Survival:
                labelExplanation.text = ScriptLocalization.Play_DoubleTap_Text1;
                break;
        }
    }
}
