/*
 * Makes the object vanish at once by zero scale, and grows it back to unit scale over duration
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class TweenShowButton : MonoBehaviour {
    public float duration = 0.5f;

    public void Invisible () {
        transform.localScale = Vector3.zero;
    }

    public void Show () {
        transform.DOScale(Vector3.one, duration);
    }
}
