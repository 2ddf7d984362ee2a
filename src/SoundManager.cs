/*
 * Routes the game's audio through three sources (music, voice lines and one-shot effects), reached
 * through the static Instance. Awake saves the music's starting volume, which Congrat drops to
 * zero and MusicVolume restores. UpdateStates reapplies that volume and mutes each source from
 * SaveManager's flags.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance;

    public AudioSource music;
    public AudioSource voice;
    public AudioSource sounds;

    public AudioClip coinClip;
    public AudioClip clickClip;
    public AudioClip congratClip;

    float musicVolume;

    void Awake() {
        Instance = this;
        musicVolume = music.volume;
    }

    void Start() {
        UpdateStates();
        music.Play();
    }

    // Новая фраза обрывает ту, что говорится сейчас
    public void Say(AudioClip clip) {
        voice.Stop();
        voice.clip = clip;
        voice.Play();
    }

    public void PlayClip(AudioClip clip, float volume, float pitch) {
        // The pitch stays on the shared source after this call and applies to every later sound
        // played through it.
        sounds.pitch = pitch;
        sounds.PlayOneShot(clip, volume);
    }

    public void Coin() {
        PlayClip(coinClip, 1f, 1f);
    }

    public void Click() {
        PlayClip(clickClip, 1f, 1f);
    }

    // Музыка молчит, пока MusicVolume не вернёт ей громкость
    public void Congrat() {
        music.volume = 0;
        PlayClip(congratClip, 1f, 1f);
    }

    public void MusicVolume() {
        music.volume = musicVolume;
    }

    public void UpdateStates() {
        MusicVolume();
        music.mute = !SaveManager.musicOn;
        voice.mute = !SaveManager.soundsOn;
        sounds.mute = !SaveManager.soundsOn;
    }
}
