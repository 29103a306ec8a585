/*
 * Each Play method appends its clip name to playedClips and writes it to the Unity log, while the
 * music methods only set music and musicState. No method here clears playedClips, so it grows by
 * one entry per sound played. The music state moves between Stopped, Playing and Paused; the
 * setters are independent, so callers can read the last music name and state at any time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's named clips and background music. There is no audio output here: the names
/// played and the music state are kept so they can be read back.
/// </summary>
public class SoundManager
{
    /// <summary>
    /// One shared instance, created when the class loads; as a plain class, not a MonoBehaviour, it
    /// needs no scene object.
    /// </summary>
    public static SoundManager instance = new SoundManager();

    public enum MusicState { Stopped, Playing, Paused }

    public List<string> playedClips = new List<string>();
    public string music = string.Empty;
    public MusicState musicState = MusicState.Stopped;
    public bool isListenerOpen;

    public void PlayButtonClickEffect() { Play("ButtonClick"); }
    public void PlayBuySuccess() { Play("BuySuccess"); }
    public void PlayDamageVoices() { Play("DamageVoices"); }
    public void PlayEatGold() { Play("EatGold"); }
    public void PlayExpUp() { Play("ExpUp"); }
    public void PlayGameFail() { Play("GameFail"); }
    public void PlayGameFailVoices() { Play("GameFailVoices"); }
    public void PlayGameWin() { Play("GameWin"); }
    public void PlayGameWinVoices() { Play("GameWinVoices"); }
    public void PlayGetItem() { Play("GetItem"); }
    public void PlayKnockedVoices() { Play("KnockedVoices"); }
    public void PlayStuntVoices() { Play("StuntVoices"); }
    public void PlayUpGrade() { Play("UpGrade"); }
    public void PlayUseMissileVoices() { Play("UseMissileVoices"); }

    /// <summary>
    /// Only sets the flag; nothing in this class reads it.
    /// </summary>
    public void OpenListener()
    {
        isListenerOpen = true;
    }

    public void ResumeMenuBackGroundMusic()
    {
        music = "MenuBackGround";
        musicState = MusicState.Playing;
    }

    /// <summary>
    /// Only Playing becomes Paused; a Stopped state stays Stopped, and the music name is kept.
    /// </summary>
    public void PauseGameBackGroundMusic()
    {
        if (musicState == MusicState.Playing)
        {
            musicState = MusicState.Paused;
        }
    }

    /// <summary>
    /// The resume methods always set both name and state, so resuming game music after pausing menu
    /// music switches the name to GameBackGround.
    /// </summary>
    public void ResumeGameBackGroundMusic()
    {
        music = "GameBackGround";
        musicState = MusicState.Playing;
    }

    /// <summary>
    /// The name in music is left as it was; only the state changes.
    /// </summary>
    public void StopGameBackGroundMusic()
    {
        musicState = MusicState.Stopped;
    }

    private void Play(string clip)
    {
        playedClips.Add(clip);
        Debug.Log("Sound " + clip);
    }
}
