/*
 * Pulses a UI element's scale forever: 0.2 s to scale0, then 0.2 s to scale1, repeating.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// サイズ制御
/// </summary>
public class Bounce : MonoBehaviour {

    public float scale0;
    public float scale1;

	void Start ()
    {
        // アニメーション
        var rect = GetComponent<RectTransform>();
        var seq = DOTween.Sequence();
        seq.Append(rect.DOScale(scale0 * Vector3.one, 0.2f));
        seq.Append(rect.DOScale(scale1 * Vector3.one, 0.2f));
        // -1 makes the sequence loop forever.
        seq.SetLoops(-1);
	}
}
