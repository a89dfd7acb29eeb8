/*
 * Plays sound effects and background music through two AudioSources and drives an AudioMixer.
 * PlaySfx maps an SFXVAL to one clip and plays it one-shot on general_SFX. It does nothing while
 * GlobalVariables.isMuted is set or when no source is assigned. Music starts only when not muted
 * and stops unconditionally. The mixer's Music parameter can be overridden and cleared, and
 * AudioMixerSnap alternates between the paused and unpaused snapshots.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    [Header("Reference Settings")]
    public AudioSource general_SFX;
    public AudioSource music_BGM;

    [Header("Reference Audio Clips")]
    public AudioClip buttonClick;
    public AudioClip collectables;
    public AudioClip levelWon;
    public AudioClip levelLost;
    public AudioClip attack;
    public AudioClip onLevelStart;
    public AudioClip playerRunStart;
    public AudioClip Obstacle;
    public AudioClip treasureBox;
    public AudioClip gameWon;
    public AudioClip dash;

    [Header("Audio Mixer Master")]
    public UnityEngine.Audio.AudioMixer audioMixer;
    public UnityEngine.Audio.AudioMixerSnapshot snap_paused;
    public UnityEngine.Audio.AudioMixerSnapshot snap_unPaused;

    //Variable
    [Header("Variable Settings")]
    private bool isSnapped = false;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void PlaySfx(SFXVAL curSfxVal)
    {
        // The mute check runs first, so a muted game plays no effects even when sources and clips
        // are assigned.
        if (GlobalVariables.isMuted)
            return;
        //if in case AudioSources are gone from inspector --> code fail safe
        if (general_SFX == null)
            return;

        // A value with no case here plays nothing.
        switch (curSfxVal)
        {
            case SFXVAL.buttonClick:
                general_SFX.PlayOneShot(buttonClick);
                break;

            case SFXVAL.collectables:
                general_SFX.PlayOneShot(collectables);
                break;

            case SFXVAL.levelLost:
                general_SFX.PlayOneShot(levelLost);
                break;

            case SFXVAL.levelWon:
                general_SFX.PlayOneShot(levelWon);
                break;

            case SFXVAL.attack:
                general_SFX.PlayOneShot(attack);
                break;

            case SFXVAL.onLevelStart:
                general_SFX.PlayOneShot(onLevelStart);
                break;

            case SFXVAL.Obstacle:
                general_SFX.PlayOneShot(Obstacle);
                break;

            case SFXVAL.treasureBox:
                general_SFX.PlayOneShot(treasureBox);
                break;

            case SFXVAL.gameWon:
                general_SFX.PlayOneShot(gameWon);
                break;

            case SFXVAL.dash:
                general_SFX.PlayOneShot(dash);
                break;
        }
    }

    public void PlayGamePlayBG()
    {
        // Mute is checked only when playback starts; this method does not stop music that is
        // already playing.
        if (!GlobalVariables.isMuted)
        {
            music_BGM.Play();
        }
    }

    public void StopGamePlayBG()
    {
        // This is not gated by mute, so it stops playback regardless of GlobalVariables.isMuted.
        music_BGM.Stop();
    }

    public void ReduceBgVolume()
    {
        // Overrides the mixer parameter named Music with MainMenuHUDManager.muteOnVolume. That
        // parameter must be exposed on audioMixer for the call to take effect.
        audioMixer.SetFloat("Music", MainMenuHUDManager.muteOnVolume);
    }

    public void IncreaseBgVolume()
    {
        // ClearFloat drops the override, so Music returns to whatever value the active snapshot
        // sets.
        audioMixer.ClearFloat("Music");
    }

    public void AudioMixerSnap()
    {
        // isSnapped records which snapshot was applied last, so calls alternate: the first pauses,
        // the second unpauses, and so on. The 0.01 second transition makes each switch almost
        // instant.
        if (!isSnapped)
        {
            isSnapped = true;
            snap_paused.TransitionTo(0.01f);
        }
        else
        {
            isSnapped = false;
            snap_unPaused.TransitionTo(0.01f);
        }
    }
}
