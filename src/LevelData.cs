/*
 * Asset data: a list of levels, each with its number, title, score range and a prefab to show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スコアごとの称号。minScore から maxScore まで（両端を含む）
/// </summary>
public class LevelData : ScriptableObject {
    public List<Level> levelList;
}

[Serializable]
public class Level {
    public int level;
    public string name;
    public int minScore;
    public int maxScore;
    public GameObject prefab;
}
