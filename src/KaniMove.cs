/*
 * A behaviour with an empty Start and an empty click handler; it has no effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KaniMove : MonoBehaviour {

	void Start () {
		
	}

    public void OnClickXXX()
    {

    }

}
