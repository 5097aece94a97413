/*
 * A pin that turns red while down and white while standing. Standing is judged against the height
 * it had one second after start and against an upright local rotation.
 */
using UnityEngine;
using System.Collections;

public class Pin : MonoBehaviour {
    float initialY;
    Renderer renderer;

    void Start () {
        renderer = GetComponent<Renderer>();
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
        // The wait lets the pin settle before its height is saved; until then initialY is 0.
        yield return new WaitForSeconds(1f);
        initialY = transform.position.y;
    }

    public bool IsStand()
    {
        // Standing means within 0.1 of the saved height and tilted less than 0.1 degrees either way.
        if (Mathf.Abs(transform.position.y - initialY) < 0.1f)
        {
            if (Quaternion.Angle(transform.localRotation, Quaternion.identity) < 0.1f)
            {
                return true;
            }
        }
        return false;
    }
}
