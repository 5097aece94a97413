/*
 * Slides a UI element between the anchored position read by Initialize and 1000 units above it,
 * over duration seconds. Hide fires onCompleteHide when the slide ends; HideInstantly fires
 * nothing. Initialize must run first, because the other methods use rect.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// 表示位置と、1000上の非表示位置の間を動かす
/// </summary>
public class TweenUI : MonoBehaviour {
    public float duration = 0.5f;
    public UnityEvent onCompleteHide;
    RectTransform rect;
    Vector2 shownPosition;

    public void Initialize () {
        rect = GetComponent<RectTransform>();
        shownPosition = rect.anchoredPosition;
    }

    public void HideInstantly () {
        rect.anchoredPosition = shownPosition + Vector2.up * 1000;
    }

    public void Show () {
        rect.DOAnchorPos(shownPosition, duration);
    }

    public void Hide () {
        rect.DOAnchorPos(shownPosition + Vector2.up * 1000, duration).OnComplete(onCompleteHide.Invoke);
    }
}
