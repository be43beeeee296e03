/*
 * Plays music, effects and animal sounds through a few audio sources and keeps their mute and
 * volume state in line with saved preferences. Awake collects the scene's AudioSources and applies
 * the stored sound and music flags. The mute, unmute and volume methods change the sources and
 * write the new value to UserPrefs and the save manager. Named effects go to one shared effects
 * source and most are skipped while it is already playing, so a new request does not cut one off,
 * and run sounds use a separate source.
 */
using UnityEngine;

public class SoundManager : MyTools.MonoSingleton<SoundManager>
{

    /// <summary>
    /// Snapshot taken by GetAllOtherSoundEffect; sources created later are not in it until that
    /// method runs again.
    /// </summary>
    AudioSource[] AllOtherSoundEffect;

    public AudioSource gamePlayEffectsSource;
    public AudioClip levelUp;
    public AudioClip QuestComplete;
    public AudioClip WaterSound;
    public AudioClip WaterSplash;
    public AudioSource RunAudioSource;
    public AudioClip Attack;
    public AudioClip Eat;
    public AudioClip Run;
    public AudioClip Trot;
    public AudioClip Roar;
    public AudioSource BackgroundSoundSource;
    public AudioClip ButtonPress;
    public AudioClip menuBGSound;

    // Dino's audio
    public AudioClip long0;
    public AudioClip long1;
    public AudioClip long2;
    public AudioClip long3;
    public AudioClip long4;
    public AudioClip long5;
    public AudioClip long6;
    public AudioClip long7;
    public AudioClip long8;
    public AudioClip long9;

    /// <summary>
    /// true mutes and false unmutes, matching UserPrefs.isSound, where true means sound is off.
    /// Sources whose name contains the background source's name are skipped, so the music keeps its
    /// own mute state.
    /// </summary>
    private void AllOtherEffectOn_Off(bool value)
    {
        if (value == true)
        {
            foreach (var otherAudio in AllOtherSoundEffect)
            {
                // Name containment, not reference equality, decides the skip, so any source whose
                // name contains that text is left alone too.
                if (!otherAudio.name.Contains(BackgroundSoundSource.name))
                {
                    otherAudio.mute = true;
                }
            }
        }
        else if (value == false)
        {
            foreach (var otherAudio in AllOtherSoundEffect)
            {
                if (!otherAudio.name.Contains(BackgroundSoundSource.name))
                {
                    otherAudio.mute = false;
                }
            }
        }
    }

    public void ButtonPressSound()
    {
        // A click that comes while an effect is playing is dropped rather than layered over it.
        if (gamePlayEffectsSource.isPlaying)
            return;

        gamePlayEffectsSource.PlayOneShot(ButtonPress);

    }

    public void GetAllOtherSoundEffect()
    {
        AllOtherSoundEffect = new AudioSource[0];
        // Replaces the previous array, and FindObjectsOfType returns sources on active objects
        // only; the next call applies the current sound flag to the new set.
        AllOtherSoundEffect = FindObjectsOfType<AudioSource>();
        AllOtherEffectOn_Off(UserPrefs.isSound);
    }

    public void MuteMusic()
    {
        BackgroundSoundSource.mute = true;
        // Setting isMusic to true records that music is muted, and Awake and UnMuteMusic read the
        // flag the same way.
        UserPrefs.isMusic = true;
        MyTools.Singleton<SaveManager>.Instance().SetBool("isMusic", UserPrefs.isMusic);
    }

    public void MuteSound()
    {
        gamePlayEffectsSource.mute = true;
        // The effects source is muted directly, and every other collected non-music source is
        // muted through the helper.
        AllOtherEffectOn_Off(true);
        UserPrefs.isSound = true;
        MyTools.Singleton<SaveManager>.Instance().SetBool("isSound", UserPrefs.isSound);
    }

    /// <summary>
    /// Each named sound is set as the clip and played, so it replaces the previous clip rather than
    /// overlapping it. The check on the clip skips clips left unassigned, since a missing Unity
    /// object tests false.
    /// </summary>
    public void playAnimalSound(string Value)
    {
        // Tyrannosaurus and Triceratops have cases that do nothing.
        if (Value != null)
        {
            // Names with no case go through the switch without playing anything.
            switch (Value)
            {
                case "Attack":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (Attack)
                        {
                            gamePlayEffectsSource.clip = Attack;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long0":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long0)
                        {
                            gamePlayEffectsSource.clip = long0;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long1":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long1)
                        {
                            gamePlayEffectsSource.clip = long1;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long2":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long2)
                        {
                            gamePlayEffectsSource.clip = long2;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long3":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long3)
                        {
                            gamePlayEffectsSource.clip = long3;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long4":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long4)
                        {
                            gamePlayEffectsSource.clip = long4;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long5":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long5)
                        {
                            gamePlayEffectsSource.clip = long5;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "Roar":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (Roar)
                        {
                            gamePlayEffectsSource.clip = Roar;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "Water":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (WaterSplash)
                        {
                            gamePlayEffectsSource.clip = WaterSplash;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "Drink":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (WaterSound)
                        {
                            gamePlayEffectsSource.clip = WaterSound;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "Eat":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (Eat)
                        {
                            gamePlayEffectsSource.clip = Eat;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long6":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long6)
                        {
                            gamePlayEffectsSource.clip = long6;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long7":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long7)
                        {
                            gamePlayEffectsSource.clip = long7;
                            gamePlayEffectsSource.Play();
                        }

                    }
                    break;
                case "long8":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long8)
                        {
                            gamePlayEffectsSource.clip = long8;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "long9":
                    if (!gamePlayEffectsSource.isPlaying)
                    {
                        if (long9)
                        {
                            gamePlayEffectsSource.clip = long9;
                            gamePlayEffectsSource.Play();
                        }
                    }
                    break;
                case "Tyrannosaurus":

                    break;
                // Run sounds use their own source so they can play alongside effect sounds, and
                // the isPlaying check keeps the current clip from restarting on every call.
                case "RunFast":
                    if (!RunAudioSource.isPlaying)
                    {
                        if (Run)
                        {
                            RunAudioSource.clip = Run;
                            RunAudioSource.Play();
                        }
                    }
                    break;
                case "Run":
                    if (!RunAudioSource.isPlaying)
                    {
                        if (Trot)
                        {
                            RunAudioSource.clip = Trot;
                            RunAudioSource.Play();
                        }
                    }
                    break;
                case "Stop":
                    RunAudioSource.clip = null;
                    break;
                case "Triceratops":

                    break;
            }

        }
    }



    public void playGameEffectSound(string Value)
    {
        // Null or empty names play nothing; PlayOneShot leaves the source's clip untouched, unlike
        // playAnimalSound.
        if (!string.IsNullOrEmpty(Value))
        {
            switch (Value)
            {
                case "LevelUp":
                    if (!gamePlayEffectsSource.isPlaying)
                        gamePlayEffectsSource.PlayOneShot(levelUp);
                    break;
                case "QuestComplete":
                    if (!gamePlayEffectsSource.isPlaying)
                        gamePlayEffectsSource.PlayOneShot(QuestComplete);
                    break;
                case "Click":
                    if (!gamePlayEffectsSource.isPlaying)
                        gamePlayEffectsSource.PlayOneShot(ButtonPress);
                    break;
            }
        }
    }

    public void PlayMenuBGSound()
    {
        // The clip is assigned before Play, so this restarts the menu track even if another clip
        // was set.
        BackgroundSoundSource.clip = menuBGSound;
        BackgroundSoundSource.Play();
    }

    public void StopPlayMenuBGSound()
    {
        // Stop halts whatever is playing, and the clip is left on the menu track for the next
        // Play.
        BackgroundSoundSource.clip = menuBGSound;
        BackgroundSoundSource.Stop();
    }

    public void ChangeAllSountVolumn(float volumn)
    {
        // Volume goes to the same sources that AllOtherEffectOn_Off mutes: every collected one
        // except those named like the background source, whose volume is the music volume.
        for (int i = 0; i < AllOtherSoundEffect.Length; i++)
        {
            if (!AllOtherSoundEffect[i].name.Contains(BackgroundSoundSource.name))
                AllOtherSoundEffect[i].volume = volumn;
        }

        // Set here as well; if this source was also collected it just gets the same value twice.
        gamePlayEffectsSource.volume = volumn;

        // The value is kept both in memory and in the save manager, so InitMusicAndSoundVolumn can
        // apply it again later.
        UserPrefs.sound_volume = volumn;
        MyTools.Singleton<SaveManager>.Instance().SetFloat("sound_volume", volumn);
    }
    /// <summary>
    /// Whichever branch runs, the sources are collected and the saved flags are applied, with true
    /// in isSound or isMusic meaning muted.
    /// </summary>
    void Awake()
    {
        //if there is an instance, and it's not me, delete myself.
        if (FindObjectsOfType(typeof(Constants)).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        // GetAllOtherSoundEffect already applies isSound to the collected sources, and the branch
        // below sets the same state again.
        GetAllOtherSoundEffect();
        if (!UserPrefs.isSound)
        {
            AllOtherEffectOn_Off(false);
        }
        else
        {
            AllOtherEffectOn_Off(true);
        }
        // isMusic true means muted, so the background source's mute mirrors the flag.
        if (!UserPrefs.isMusic)
        {
            BackgroundSoundSource.mute = false;
        }
        else
        {
            BackgroundSoundSource.mute = true;
        }
    }




    public void UnMuteMusic()
    {
        BackgroundSoundSource.mute = false;
        UserPrefs.isMusic = false;
        MyTools.Singleton<SaveManager>.Instance().SetBool("isMusic", UserPrefs.isMusic);
    }

    public void UnMuteSound()
    {
        gamePlayEffectsSource.mute = false;
        // Undoes MuteSound step for step, and false is saved to mean sound is on.
        AllOtherEffectOn_Off(false);
        UserPrefs.isSound = false;
        MyTools.Singleton<SaveManager>.Instance().SetBool("isSound", UserPrefs.isSound);
    }

    public void ChangeMusicVolumn(float volumn)
    {
        // Music volume only changes the background source; effect volume is handled by
        // ChangeAllSountVolumn.
        BackgroundSoundSource.volume = volumn;
        UserPrefs.music_volume = volumn;
        MyTools.Singleton<SaveManager>.Instance().SetFloat("music_volume", volumn);
    }


    // Initialize the sound and music volume
    public void InitMusicAndSoundVolumn()
    {
        // Sources are collected again first so the volume reaches any that appeared since Awake,
        // because ChangeAllSountVolumn only walks the collected array.
        GetAllOtherSoundEffect();
        ChangeAllSountVolumn(UserPrefs.sound_volume);
        ChangeMusicVolumn(UserPrefs.music_volume);

    }
}
