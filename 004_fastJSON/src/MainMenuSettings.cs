/*
 * Runs the main menu's settings panel. A settings button shows or hides the panel, and its music
 * and sound-effect buttons flip flags on PlayerData and start or stop background music. Each
 * setting is shown as an On and an Off GameObject, and the refresh step keeps exactly one of each
 * pair active to match the flag.
 */
using UnityEngine;

public class MainMenuSettings : MonoBehaviour {
    public GameObject goSettings;

    public GameObject buttonMusicOn;

    public GameObject buttonMusicOff;

    public GameObject buttonSfxOn;

    public GameObject buttonSfxOff;

    /// <summary>
    /// The panel always starts hidden, whatever state it was saved in.
    /// </summary>
    private void Start() {
        goSettings.SetActive(false);
    }

    public void OnButtonSettings() {
        // The panel is toggled before RefreshState, because the refresh only runs while the panel
        // is visible.
        goSettings.SetActive(!goSettings.activeSelf);
        RefreshState();
        SolvaRaAudioManager.PlayButton();
    }

    private void RefreshState() {
        // While the panel is hidden, the button states are left as they are.
        if (goSettings.activeSelf) {
            buttonMusicOn.SetActive(PlayerData.i.musicActive);
            buttonMusicOff.SetActive(!PlayerData.i.musicActive);
            buttonSfxOn.SetActive(PlayerData.i.sfxActive);
            buttonSfxOff.SetActive(!PlayerData.i.sfxActive);
        }
    }

    public void OnButtonMusicOn() {
        SolvaRaAudioManager.PlayButton();
        PlayerData.i.ToggleMusic();
        // The flag is read after toggling, so the music follows the new setting.
        if (!PlayerData.i.musicActive) {
            SolvaRaAudioManager.StopBackgroundMusic();
        } else {
            SolvaRaAudioManager.PlayBackgroundMusic();
        }

        RefreshState();
    }

    public void OnButtonMusicOff() {
        SolvaRaAudioManager.PlayButton();
        PlayerData.i.ToggleMusic();
        SolvaRaAudioManager.PlayBackgroundMusic();
        RefreshState();
    }

    public void OnButtonSfxOn() {
        PlayerData.i.ToggleSFX();
        SolvaRaAudioManager.PlayButton();
        RefreshState();
    }

    public void OnButtonSfxOff() {
        PlayerData.i.ToggleSFX();
        SolvaRaAudioManager.PlayButton();
        RefreshState();
    }

    public void OnButtonInfo() {
        DialogHelper.AlertDialog("default", StringExtensions.Format(I2.Loc.ScriptLocalization.Dialog_Info, "1.2.1"), null);
    }

    public void OnButtonLanguage() {
        DialogHelper.AlertDialog("language", string.Empty, null);
    }
}
