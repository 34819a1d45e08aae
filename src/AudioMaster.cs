/*
 * Holds a scene-wide set of sound sources behind a static instance so other code can trigger named
 * effects without keeping its own references. Each named play method routes through PlayAudio,
 * which plays only while audioMasterGo is active, so deactivating that object mutes all of these
 * effects at once.
 */
using UnityEngine;

[System.Serializable]
public class AudioMaster : MonoBehaviour
{
    [System.NonSerialized]
    public static AudioMaster instance;
    public AudioSource buildAudio;
    public AudioSource upgradeAudio;
    public AudioSource sellAudio;
    public AudioSource gameOver;
    public AudioSource gameStart;
    public AudioSource buttonSound;
    public GameObject audioMasterGo;

    public virtual void Awake()
    {
        if (instance != null)
            Debug.LogError("More than one AudioMaster in scene!");
        // A second Awake logs the error and then overwrites the instance anyway, so the last one
        // awakened is the one other code reaches.
        instance = this;
    }

    public virtual void PlayAudio(AudioSource audioSource)
    {
        if (audioMasterGo.activeSelf)
            audioSource.Play();
    }

    public virtual void StopAudio(AudioSource audioSource)
    {
        if (audioSource.isPlaying)
            audioSource.Stop();
    }

    public virtual void PlayBuildAudio()
    {
        PlayAudio(buildAudio);
    }

    public virtual void PlayUpgradeAudio()
    {
        PlayAudio(upgradeAudio);
    }

    public virtual void PlaySellAudio()
    {
        PlayAudio(sellAudio);
    }

    public virtual void PlayGameOver()
    {
        PlayAudio(gameOver);
    }

    public virtual void PlayGameStart()
    {
        PlayAudio(gameStart);
    }

    public virtual void PlayButtonSound()
    {
        PlayAudio(buttonSound);
    }
}
