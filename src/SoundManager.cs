/*
 * Plays effect clips one-shot on the object's AudioSource, picking from seClipList by the SE
 * value, and keeps its object across scene loads. StopSE stops the whole source.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 効果音の再生。seClipList は SE の順に並べる
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager> {

    public List<AudioClip> seClipList;
    AudioSource audioSource;

    protected override void Awake()
    {
        base.Awake();
        audioSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySE(SE se)
    {
        audioSource.PlayOneShot(seClipList[(int)se]);
    }

    public void StopSE()
    {
        audioSource.Stop();
    }
}
