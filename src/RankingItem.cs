/*
 * Fills one ranking row. Initialize looks up the Image and the children named "Name" and "Value",
 * and must run before the setters, which write into them. SetValue prints the float with ToString
 * in the current culture.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランキングの1行
/// </summary>
public class RankingItem : MonoBehaviour {
    Image image;
    Text nameText;
    Text valueText;

    public void Initialize()
    {
        image = GetComponent<Image>();
        nameText = transform.Find("Name").GetComponent<Text>();
        valueText = transform.Find("Value").GetComponent<Text>();
    }

    public void SetName(string name)
    {
        nameText.text = name;
    }

    public void SetValue(float value)
    {
        valueText.text = value.ToString();
    }

    public void SetColor(Color color)
    {
        image.color = color;
    }
}
