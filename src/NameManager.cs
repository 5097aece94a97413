/*
 * Returns a random first name from the sheet; Random.Range excludes its upper bound, so any index
 * from 0 to Count - 1 can come up.
 */
using UnityEngine;
using System.Linq;
using System;

public class NameManager : MonoBehaviour {
	public FirstNameSheet firstNameSheet;
    public string GetRandomName()
    {
        var id = UnityEngine.Random.Range(0, firstNameSheet.dataArray.Count());
        return firstNameSheet.dataArray[id].Firstname;
    }
}
