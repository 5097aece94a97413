/*
 * Points the static Instance at the most recently awakened object of type T; a subclass that
 * overrides Awake must call base.Awake.
 */
using UnityEngine;

/// <summary>
/// Instance はAwakeでセットする。シーンを読み直すと新しいオブジェクトが引き継ぐ
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

    public static T Instance;

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
