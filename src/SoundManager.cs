/*
 * Keeps one audio manager alive across scenes: the first copy becomes the static instance and
 * starts the background music, later copies destroy themselves. Music plays on one assigned
 * source. Each one-shot effect gets a new AudioSource on the manager's object that a coroutine
 * removes after the clip's length, while looping effects reuse one source created on first use.
 * The mute flags are toggles: music mute applies to the source at once, effect mute only blocks
 * new effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource musicSource;
    bool musicMuted;
    bool sfxMuted;
    AudioSource loopSFXSource;

    [Header("AudioClip")]
    public AudioClip BGM;
    public AudioClip buttonClick;

    [Header("Mission")]
    public AudioClip swhoop;

    [Header("Paintball")]
    public AudioClip cashReg;
    public AudioClip longStar;
    public AudioClip shortStar;
    public AudioClip flop;

    [Header("CrackBall")]
    public AudioClip ballDrop;
    public AudioClip eat;
    public AudioClip putStuff;
    public AudioClip crack;

    [Header("ClawMachine")]
    public AudioClip coin;

    [Header("Thief")]
    public AudioClip whip;

    [Header("Soccer")]
    public AudioClip ballBounce;

    [Header("Boxing")]
    public AudioClip punch;
    public AudioClip foridden;

    void Awake() {
      if(instance == null) {
        instance = this;
        PlayMusic(BGM);
      } else if(instance != this) {
        Destroy(gameObject);
      }

      // This also runs for a duplicate, which is already marked for destruction at the end of the
      // frame.
      DontDestroyOnLoad(gameObject);
    }

    public bool GetMutedMusic() { return musicMuted; }
    public bool GetMutedSFX() { return sfxMuted; }
    public void SetMuteMusic() { 
      musicMuted = !musicMuted;
      musicSource.mute = musicMuted; 
    }

    public void SetMuteSFX() { sfxMuted = !sfxMuted; }

    public static void PlayMusic(AudioClip clip) {
      if(instance == null)    { return; }
      // Requesting the clip already loaded returns early, so a scene that asks for the same music
      // does not restart it.
      if(instance.musicSource.clip == clip) { return; }
      instance.musicSource.Stop();
      instance.musicSource.clip = clip;
      instance.musicSource.Play();
      instance.musicSource.mute = instance.musicMuted;
    }

    public static void PlaySFX(AudioClip clip, float vol = 0.5f) {
      if(instance == null)   { return; }
      // Muted effects are dropped, not queued; effects already playing continue.
      if(instance.sfxMuted)  { return; }
      instance.CreateAudioSource(clip, vol);
    }

    public static void PlayButtonClick() {
      if(instance == null)   { return; }
      PlaySFX(instance.buttonClick, 1);
    }

    void CreateAudioSource(AudioClip clip, float vol) {
      // A separate source per call lets effects overlap; the components accumulate until their
      // coroutines remove them.
      AudioSource audioSource = instance.gameObject.AddComponent<AudioSource>();

      audioSource.clip = clip;
      audioSource.volume = vol;
      audioSource.Play();

      // The clip must not be null, since its length sets the removal delay.
      StartCoroutine(RemoveAudioSource(audioSource, clip.length));
    }

    /// <summary>
    /// Destroys only the component, not the manager's object.
    /// </summary>
    IEnumerator RemoveAudioSource(AudioSource audioSource, float delayTime) {
      yield return new WaitForSeconds(delayTime);
      Destroy(audioSource);
    }

    public static void PlaySFXDelay(AudioClip clip, float delayTime, float vol = 0.5f) {
      if(instance == null)   { return; }
      if(instance.sfxMuted)  { return; }
      // Mute is checked when the effect is scheduled, not when the delay ends.
      instance.StartCoroutine(instance.DelayCreateAudioSource(clip, delayTime, vol));
    }

    IEnumerator DelayCreateAudioSource(AudioClip clip, float delayTime, float vol = 0.5f) {
      yield return new WaitForSeconds(delayTime);
      CreateAudioSource(clip, vol);
    }

    public static void PlayLoopSFX(AudioClip clip, float vol = 0.5f) {
      if(instance == null)    { return; }
      if(instance.sfxMuted)   { return; }

      // One shared looping source: a new loop replaces the current one instead of layering.
      if(instance.loopSFXSource == null) {
        instance.loopSFXSource = instance.gameObject.AddComponent<AudioSource>();
      }

      instance.loopSFXSource.loop = true;
      instance.loopSFXSource.clip = clip;
      instance.loopSFXSource.volume = vol;
      instance.loopSFXSource.Play();
    }

    public static void StopLoopSound() {
      if(instance == null) { return; }
      // Stopping keeps the source for the next loop.
      if(instance.loopSFXSource == null) { return; }
      instance.loopSFXSource.Stop();
    }

    /// <summary>
    /// Unlike PlaySFX this ignores the effect mute flag; fileName must match a clip under
    /// Sounds/DoReMi in Resources, since a failed load leaves clip null and reading its length
    /// throws.
    /// </summary>
    public void PlayDoremi(string fileName, float vol) {
        AudioSource audioSource = instance.gameObject.AddComponent<AudioSource>();

        AudioClip clip = Resources.Load<AudioClip>("Sounds/DoReMi/" + fileName);
        audioSource.clip = clip;
        audioSource.volume = vol;
        audioSource.Play();

        StartCoroutine(RemoveAudioSource(audioSource, clip.length));
    }
}
