/*
 * Plays the game's sound effects through two audio sources and raises the cut sound's mixer pitch
 * with every cut until ChangePitch resets it. Other components reach it through the static
 * instance.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip cutSound;
    public AudioClip winSound;
    public AudioClip loseSound;
    public AudioClip bonusActivatedSound;
    public AudioClip ballSplash;

    public AudioMixer mixer;
    public AudioSource cutAudio;
    public AudioSource mainAudio;

    float newPitch = 0.7f;

    void Awake()
    {
        instance = this;

        AudioSettings();

        newPitch = 0.7f;
    }

    public void CutSound()
    {
        cutAudio.PlayOneShot(cutSound);

        // The check runs before the increment, so the pitch can pass 2 by one 0.04 step and is
        // pulled back to 2 on the next cut.
        if(newPitch >= 2f)
        {
            newPitch = 2f;
        }
        else
        {
            newPitch += 0.04f;
        }

        mixer.SetFloat("CutPitch", newPitch);
    }

    public void ChangePitch()
    {
        newPitch = 0.7f;
    }

    public void Win()
    {
        mainAudio.PlayOneShot(winSound);
    }

    public void Lose()
    {
        mainAudio.PlayOneShot(loseSound);
    }
    public void ActivateBonus()
    {
        mainAudio.PlayOneShot(bonusActivatedSound);
    }

    public void AudioSettings()
    {
        // The saved integer is used directly as volume: 1, the default, plays at full volume and 0
        // mutes both sources.
        int audioParam = PlayerPrefs.GetInt("Audio", 1);

        cutAudio.volume = audioParam;
        mainAudio.volume = audioParam;
    }

    public void BallSplash()
    {
        mainAudio.PlayOneShot(ballSplash);
    }
}
