using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads and saves volume, screen shake and fullscreen settings and keeps the UI toggles and
/// GameController in step.
/// </summary>
public class PlayerPreferences : MonoBehaviour
{
    [SerializeField]
    private Slider soundEffectsSlider;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Toggle screenShakeToggle;
    [SerializeField]
    private bool isScreenShakeAllowed;
    public Toggle fullScreenToggle;
    [SerializeField]
    private bool isFullScreenMode;


    //Make sure we're not reinitializing our preferences every time an options menu is called
    public void Start()
    {
        if (!PlayerPrefs.HasKey("seVol"))
        {
            // On first run the current slider value becomes the stored default, so sliders must
            // already hold their start values when this Start runs.
            PlayerPrefs.SetFloat("seVol", soundEffectsSlider.value); //our slider value should be set by aduioManager on Start
            PlayerPrefs.Save();
        }
        else
        {
            soundEffectsSlider.value = PlayerPrefs.GetFloat("seVol");
        }

        if (!PlayerPrefs.HasKey("musicVol"))
        {
            PlayerPrefs.SetFloat("musicVol", musicSlider.value); //our slider value should be set by aduioManager on Start
            PlayerPrefs.Save();
        }
        else
        {
            musicSlider.value = PlayerPrefs.GetFloat("musicVol");
        }

        if (!PlayerPrefs.HasKey("screenShake"))
        {
            PlayerPrefs.SetInt("screenShake", 1); //1 is screenshake on
            PlayerPrefs.Save();
            // First-run default is on; the toggle widget is not updated here, only GameController.
            GameController.instance.isScreenShakeAllowed = true; // set GameController to true as well
        }
        else
        {
            int screenShakeInt = PlayerPrefs.GetInt("screenShake");
            if (screenShakeInt == 1)
            {
                // Goes through ToggleScreenShake so the toggle, GameController and saved value all
                // agree.
                ToggleScreenShake(true);
            }
            else
            {
                ToggleScreenShake(false);
            }
        }

        if (!PlayerPrefs.HasKey("fullscreenMode"))
        {
            PlayerPrefs.SetInt("fullscreenMode", 1);
            // Setting isOn may fire the toggle's change event, which can in turn apply fullscreen
            // and save again.
            fullScreenToggle.isOn = true;
            PlayerPrefs.Save();
        }
        else
        {
            int fsInt = PlayerPrefs.GetInt("fullscreenMode");
            if (fsInt == 1)
            {
                fullScreenToggle.isOn = true;
            }
            else
            {
                fullScreenToggle.isOn = false;
            }
        }
    }

    //gets called by UI_SlideEffects when a slider changes value, reset effects vol pref
    public void ChangeEffectsVolume(float newVol)
    {
        PlayerPrefs.SetFloat("seVol", newVol);
        PlayerPrefs.Save();
    }

    //gets called by UI_SlideMusic when a slider changes value, reset music vol pref
    public void ChangeMusicVolume(float newVol)
    {
        PlayerPrefs.SetFloat("musicVol", newVol);
        PlayerPrefs.Save();
    }

    //gets called by OptionsMenu_ScreenShake when we toggle screen shake on or off
    public void ToggleScreenShake(bool isChecked)
    {
        // Stored as 1 or 0, since PlayerPrefs has no bool type; Start treats any value other than
        // 1 as off.
        if (isChecked == true)
        {
            PlayerPrefs.SetInt("screenShake", 1);
            GameController.instance.isScreenShakeAllowed = true;
            screenShakeToggle.isOn = true;
        }
        else
        {
            PlayerPrefs.SetInt("screenShake", 0);
            GameController.instance.isScreenShakeAllowed = false;
            // Setting isOn can re-enter this method through the toggle's change event; the second
            // call writes the same value, so it settles.
            screenShakeToggle.isOn = false;
        }

        PlayerPrefs.Save();
    }

    //handle pc fullscreen mode
    public void ToggleFullscreenMode(bool isChecked)
    {
        if (isChecked == true)
        {
            PlayerPrefs.SetInt("fullscreenMode", 1);
        }
        else
        {
            PlayerPrefs.SetInt("fullscreenMode", 0);
        }

        PlayerPrefs.Save();
        // Saves before applying, so the choice persists even if the screen change has no effect on
        // this platform.
        SetFullScreen(isChecked);
    }

    public void SetFullScreen(bool isFullScreenMode)
    {
        Screen.fullScreen = isFullScreenMode;
    }
}
