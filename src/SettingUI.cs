/*
 * Keeps two sliders in step with the stored sound and music volumes and passes slider values to
 * the shared SoundManager. OnEnable reloads the saved values each time the panel is shown. The On
 * and Off buttons snap a slider to full or zero before handing off.
 */
using UnityEngine.UI;
using UnityEngine;

public class SettingUI : MonoBehaviour
{
    public Slider soundSld;
    public Slider musicSld;

    private void OnEnable()
    {
        soundSld.value = UserPrefs.sound_volume;
        musicSld.value = UserPrefs.music_volume;
    }

    public void ChangeSoundVolumn()
    {
        SoundManager.Instance().ChangeAllSountVolumn(soundSld.value);
    }

    public void ChangeMusicVolumn()
    {
        SoundManager.Instance().ChangeMusicVolumn(musicSld.value);
    }

    public void OnButtonPress(string id)
    {
        // The click plays before the switch, so an unknown id still clicks and then does nothing.
        SoundManager.Instance().playGameEffectSound("Click");
        switch (id)
        {
            case "MusicOn":
                musicSld.value = 1;
                ChangeMusicVolumn();
                break;
            case "MusicOff":
                musicSld.value = 0;
                SoundManager.Instance().UnMuteMusic();
                break;
            case "SoundOn":
                soundSld.value = 1;
                ChangeSoundVolumn();
                break;
            case "SoundOff":
                soundSld.value = 0;
                SoundManager.Instance().UnMuteSound();
                break;
            default:
                break;
        }
    }
}
