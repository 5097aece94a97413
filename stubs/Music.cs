// Replaces the music library that the game plays its BGM through: the AudioSource on its object,
// kept across scenes.
using UnityEngine;

public class Music : MonoBehaviour
{
    public static AudioSource CurrentSource;

    void Awake()
    {
        CurrentSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(gameObject);
    }
}
