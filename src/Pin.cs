using UnityEngine;
using System.Collections;

public class Pin : MonoBehaviour {
    float initialY;
    Renderer renderer;

    void Start () {
        renderer = GetComponent<Renderer>();
        // The height is read after 1 s so the pin has settled. Before that, IsStand compares
        // against 0.
        StartCoroutine(SaveInitialY());
    }
	
	void Update () {
        if (!IsStand())
        {
            renderer.material.color = Color.red;
        }
        else
        {
            renderer.material.color = Color.white;
        }
    }

    IEnumerator SaveInitialY()
    {
        yield return new WaitForSeconds(1f);
        initialY = transform.position.y;
    }

    public bool IsStand()
    {
        // Standing means within 0.1 of the saved height with every local Euler angle near zero.
        // Unity gives angles from 0 to 360, so a tiny tilt one way reads near 360 and counts as
        // fallen.
        if (Mathf.Abs(transform.position.y - initialY) < 0.1f)
        {
            if (Vector3.Magnitude(transform.localRotation.eulerAngles) < 0.1f)
            {
                return true;
            }
        }
        return false;
    }
}
