/*
 * Plays background music and one-shot sounds on two AudioSources. Clips are loaded from
 * Resources/BGM and Resources/Sound by enum name, and the mute flags are kept in
 * PlayerPrefsManager.
 */
using UnityEngine;

public class MusicManager : SingletonMono<MusicManager>
{
    [SerializeField]
    private AudioSource AudioSourceBGM;
    [SerializeField]
    private AudioSource AudioSourceSound;

    private void Awake()
    {
        // Saved mute settings are applied in Awake, before any Start can play audio.
        AudioSourceBGM.mute = PlayerPrefsManager.IsMuteBGM;
        AudioSourceSound.mute = PlayerPrefsManager.IsMuteSound;
    }

    public void PlayBGM(BGMName bgmName, bool loop)
    {
        AudioSourceBGM.clip = Resources.Load<AudioClip>("BGM/" + bgmName.ToString());
        AudioSourceBGM.loop = loop;
        AudioSourceBGM.Play();
    }

    public void PlaySound(SoundName soundName)
    {
        // PlayOneShot lets sounds overlap without replacing the source's clip; the clip is loaded
        // from Resources again on each call.
        AudioSourceSound.PlayOneShot(Resources.Load<AudioClip>("Sound/" + soundName.ToString()));
    }

    public void SetBGMMute(bool mute)
    {
        // Mute changes are both saved and applied, so they persist across runs.
        PlayerPrefsManager.IsMuteBGM = mute;
        AudioSourceBGM.mute = mute;
    }

    public void SetSoundMute(bool mute)
    {
        PlayerPrefsManager.IsMuteSound = mute;
        AudioSourceSound.mute = mute;
    }
}
