using UnityEngine;

/// <summary>
/// Plays this object's AudioSource: the jump sound on the player (PlayMusic) or the music on
/// MusicManager's object (StopAndStart). The music source is muted while GameMaster.music is off.
/// </summary>
public class AudioManager : MonoBehaviour {

    /// <summary>
    /// True on MusicManager's object only: its source is the music and follows GameMaster.music.
    /// </summary>
    public bool isMusic;
    AudioSource audioSource;

    void Awake() {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Only onMusicToggled is listened to. onSFXToggled keeps no listeners, so SFXToggle never
    /// reaches its unchecked onMusicToggled call.
    /// </summary>
    void OnEnable() {
        GameController.onMusicToggled += FollowMusic;
    }

    void OnDisable() {
        GameController.onMusicToggled -= FollowMusic;
    }

    void Start() {
        // Runs after every Awake, so the saved setting is loaded. The mute also covers
        // GameController.PauseTheGame, which plays the music source again on unpause.
        FollowMusic();
    }

    public void PlayMusic() {
        if (GameMaster.sfx) {
            audioSource.Play();
        }
    }

    public void StopAndStart() {
        audioSource.Stop();
        if (GameMaster.music) {
            audioSource.Play();
        }
    }

    void FollowMusic() {
        if (isMusic) {
            audioSource.mute = !GameMaster.music;
        }
    }
}
