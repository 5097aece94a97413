/*
 * Scales the object by 1 + strength × sin(2π × beatsPerSecond × t), where t is the music source's
 * playback time. Strength 0.1 swings it between 0.9 and 1.1 of the size read at Start, twice a
 * second at 2 beats.
 */
using UnityEngine;

/// <summary>
/// 有効な間、曲の時間に合わせて大きさを揺らす
/// </summary>
public class MusicShakeScale : MonoBehaviour {
    public float strength = 0.1f;
    public float beatsPerSecond = 2f;
    Vector3 initialScale;

    void Start () {
        initialScale = transform.localScale;
    }

    void Update () {
        var beat = Mathf.Sin(2 * Mathf.PI * beatsPerSecond * Music.CurrentSource.time);
        transform.localScale = initialScale * (1 + strength * beat);
    }
}
