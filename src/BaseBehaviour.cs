/*
 * Gives derived behaviours a one-call way to load a scene by name.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour {

    // レベル読み込み
    public void LoadLevel(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }

}
