/*
 * Asset data holding the list of first names, one name per entry.
 */
using UnityEngine;
using System;

/// <summary>
/// ランダムな初期名の一覧
/// </summary>
public class FirstNameSheet : ScriptableObject {
    public FirstNameSheetData[] dataArray;
}

[Serializable]
public class FirstNameSheetData {
    public string Firstname;
}
