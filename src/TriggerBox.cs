/*
 * Invokes triggerEvent when a collider tagged colliderTag enters this object's collider, and Start
 * only logs a warning, changing nothing, when that collider isn't set as a trigger.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class TriggerBox : MonoBehaviour
{

    public string colliderTag;

    public UnityEvent triggerEvent;

    Collider collider;

    // Use this for initialization
    void Start()
    {
        collider = this.GetComponent<Collider>();
        if (collider.isTrigger != true)
        {
            Debug.LogWarning("isTrigger != true");
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // The parameter hides the field, so this tests the entering collider's tag.
        if (collider.tag == colliderTag)
        {
            triggerEvent.Invoke();

        }
    }
}
