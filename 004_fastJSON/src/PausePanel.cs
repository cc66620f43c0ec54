/*
 * Pause menu that slides in and out with a TweenPosition and keeps its music and sound on/off
 * buttons matching PlayerData. Awake stores the instance in a static field that the static
 * BringIn, Dismiss and SetButtonsStates use, so they need Awake to have run. Dismiss only plays
 * the tween backwards; the panel is hidden later in AnimCompleted, which acts only while
 * dismissing is set.
 */
using UnityEngine;
using System.Collections;

public class PausePanel : MonoBehaviour
{
    private static PausePanel ins;

    protected GameObject musicButtonOn;
    protected GameObject musicButtonOff;
    protected GameObject sfxButtonOn;
    protected GameObject sfxButtonOff;
    public GameObject panel;

    /// <summary>
    /// Set by Dismiss and cleared by BringIn, so a completed forward tween leaves the panel
    /// visible.
    /// </summary>
    private bool dismissing;

	private void Awake()
	{
		ins=this;

        // Each button is a child found by exact name; if one is missing, Find returns null and
        // reading gameObject throws.
        musicButtonOn  = transform.Find("music on").gameObject;
        musicButtonOff = transform.Find("music off").gameObject;
        sfxButtonOn    = transform.Find("sound on").gameObject;
        sfxButtonOff   = transform.Find("sound off").gameObject;

        panel.gameObject.SetActive(false);

	}

	private void Start()
	{
        SetButtonsStates();
	}

	public static void BringIn()
	{
        ins.dismissing = false;

        ins.panel.gameObject.SetActive(true);
	    // The tween is enabled before Play(true) runs it forward; Dismiss runs the same tween with
	    // Play(false).
	    ins.GetComponent<TweenPosition>().enabled = true;
	    ins.GetComponent<TweenPosition>().Play(true);
	}

	public static void Dismiss()
	{
        ins.dismissing = true;
	    ins.GetComponent<TweenPosition>().Play(false);
	}

    IEnumerator DismissInternal()
    {
        GetComponent<TweenPosition>().Play(false);

        yield return new WaitForSeconds(2);
    }

    public void AnimCompleted()
    {
        if(dismissing)
        {
            panel.gameObject.SetActive(false);
        }
    }

    public static void SetButtonsStates()
    {
        // Exactly one button of each pair is active, showing the current setting.
        if(PlayerData.i.musicActive)
        {
            ins.musicButtonOn.gameObject.SetActive(true);
            ins.musicButtonOff.gameObject.SetActive(false);
        }
        else
        {
            ins.musicButtonOn.gameObject.SetActive(false);
            ins.musicButtonOff.gameObject.SetActive(true);
        }

        if (PlayerData.i.sfxActive)
        {
            ins.sfxButtonOn.gameObject.SetActive(true);
            ins.sfxButtonOff.gameObject.SetActive(false);
        }
        else
        {
            ins.sfxButtonOn.gameObject.SetActive(false);
            ins.sfxButtonOff.gameObject.SetActive(true);
        }
    }

    public void OnQuitButton()
    {
        SceneGameManager.i.OnQuitButton();
    }

    public void OnRestartButton()
    {
        SceneGameManager.i.OnRestartButton();
    }

    public void OnResumeButton()
    {
        SceneGameManager.i.OnResumeButton();
    }

    public void OnHelpButton()
    {
        SceneGameManager.i.OnHelpButton();
    }

    public void OnMusicToggle()
    {
        // Toggling comes first, so musicActive below is the new state: on starts background music,
        // off stops it.
        PlayerData.i.ToggleMusic();

        if (PlayerData.i.musicActive)
        {
            SolvaRaAudioManager.PlayBackgroundMusic();
        }
        else
        {
            SolvaRaAudioManager.ins.backgroundMusic.Stop();
        }

        SolvaRaAudioManager.PlayButton();
        SetButtonsStates();
    }

    public void OnSFXToggle()
    {
        PlayerData.i.ToggleSFX();

        SolvaRaAudioManager.PlayButton();
        SetButtonsStates();
    }
}
