/*
 * While on, sets the renderer's material to a random opaque RGB colour every frame. Off restores
 * the colour read at Awake. The object needs a Renderer from Awake on.
 */
using UnityEngine;

/// <summary>
/// On の間は毎フレーム色を変える。Off で元の色に戻す
/// </summary>
public class RandomColor : MonoBehaviour {
    Renderer targetRenderer;
    Color initialColor;
    bool isOn;

    void Awake () {
        targetRenderer = GetComponent<Renderer>();
        initialColor = targetRenderer.material.color;
    }

    void Update () {
        if (isOn) {
            targetRenderer.material.color = new Color(Random.value, Random.value, Random.value);
        }
    }

    public void On () {
        isOn = true;
    }

    public void Off () {
        isOn = false;
        targetRenderer.material.color = initialColor;
    }
}
