/*
 * Creates each listed prefab on scene load unless an object with its name already exists, so
 * nothing is duplicated.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特定のシーンで使用するフレームワークを生成する
/// </summary>
public class AutoInstantiator : MonoBehaviour {

    public List<GameObject> prefabList;


    void Awake()
    {
        foreach (var p in prefabList)
        {
            // 同名のものがあるかどうか
            if (GameObject.Find(p.name) == null)
            {
                // なければ作る
                GameObject newItem = (GameObject)Instantiate(p);
                // Drops the "(Clone)" suffix Unity adds, so later name checks match.
                newItem.name = p.name;
            }
            else
            {
                // あれば作らない
            }
        }
    }
}
