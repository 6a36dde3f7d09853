/*
 * Holds one clip for each game sound and plays it on demand. Each public method hands its single
 * clip to Play, so a new sound needs a clip field and a method. The clip fields are filled from
 * outside, by field name.
 */
using UnityEngine;

/// <summary>
/// The game's sound effects, played as one-shots on this object's AudioSource while GameMaster.sfx
/// is on.
/// </summary>
public class AudioLibrary : MonoBehaviour {

    public static AudioLibrary al;
    public AudioClip starSound;
    public AudioClip flagSound;
    public AudioClip keySound;
    public AudioClip changeWorldSound;
    public AudioClip engineEndSound;
    public AudioClip boomSound;
    public AudioClip creditsSound;
    public AudioClip uhOhSound;
    public AudioClip errorSound;
    public AudioClip rewardPanelSound;
    public AudioClip springBoingSound;
    AudioSource audioSource;

    void Awake() {
        al = this;
        // The AudioSource is taken from this same object, so the object needs one; the scene
        // builder adds it before this component.
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayStarSound() {
        Play(starSound);
    }

    public void FlagSound() {
        Play(flagSound);
    }

    public void KeySound() {
        Play(keySound);
    }

    public void ChangeWorldSound() {
        Play(changeWorldSound);
    }

    public void EngineEndSound() {
        Play(engineEndSound);
    }

    public void BoomSound() {
        Play(boomSound);
    }

    public void CreditsSound() {
        Play(creditsSound);
    }

    public void UhOhSound() {
        Play(uhOhSound);
    }

    public void ErrorSound() {
        Play(errorSound);
    }

    public void RewardPanelSound() {
        Play(rewardPanelSound);
    }

    public void SpringBoingSound() {
        Play(springBoingSound);
    }

    /// <summary>
    /// With sfx off, a request is dropped rather than queued, so turning sfx on later plays none of
    /// the missed sounds.
    /// </summary>
    void Play(AudioClip clip) {
        if (GameMaster.sfx) {
            audioSource.PlayOneShot(clip);
        }
    }
}
