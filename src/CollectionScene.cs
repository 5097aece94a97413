/*
 * Lays out the level collection. Each level in the LevelData resource goes on a descending spiral
 * under a rotating parent, as its own prefab if its release key exists in PlayerPrefs, or as a
 * placeholder if not. DebugKey runs first so its flags can wipe or fill those keys before they are
 * read.
 */
using UnityEngine;
using System;
using System.Linq;
public class CollectionScene : MonoBehaviour {
    public GameObject notReleasedPrefab;
    public Transform parentRotatingY;
    public float startY = 6;
    public float yOffset = -.1f;
    public float radianOffset = 0.5f;
    public float R = 2.5f;
    [Serializable]
    public class DebugMode
    {
        public bool isAllKeyClear;
        public bool isAllKeyDummy;
    }

    public DebugMode debugMode;
    void DebugKey()
    {
        if (debugMode.isAllKeyClear) {
            PlayerPrefs.DeleteAll();
        }
        if (debugMode.isAllKeyDummy) {
            // Only the key's presence counts as released. Clearing runs first, so with both flags
            // set, levels 1 to 61 still end up released.
            for (int i = 1; i <= 61; i++)
            {
                var key = PlayerPrefsKey.releasedLevelAt + i;
                PlayerPrefs.SetInt(key,1);
            }
        }
    }

    void Start()
    {
		DebugKey ();
        var levelData = Resources.Load("LevelData") as LevelData;
        // Enumerable.Reverse walks a reversed copy, so the loaded asset's own list keeps its order.
        var levelList = Enumerable.Reverse(levelData.levelList);
        float radian = 0;
        
        foreach (var level in levelList)
        {
            // Each level drops by yOffset and turns radianOffset on a circle of radius R. With the
            // defaults, the first sits at angle 0.5, about (2.19, 5.9, 1.20).
            startY = startY + yOffset;
            radian = radian + radianOffset;
            float x = R * Mathf.Cos(radian);
            float z = R * Mathf.Sin(radian);
            var isReleasedKey = PlayerPrefsKey.releasedLevelAt + level.level;
            var pos = new Vector3(x, startY, z);
    
            if (PlayerPrefs.HasKey(isReleasedKey))
            {
                var go = Instantiate(level.prefab,pos, Quaternion.identity)as GameObject;
                // Passing false for worldPositionStays makes pos a local position inside the
                // rotating parent.
                go.transform.SetParent (parentRotatingY,false);
                var shake = go.AddComponent<MusicShakeScale>();
                shake.strength = 0.1f;
            }
            else
            {
                var go = Instantiate(notReleasedPrefab, pos, Quaternion.identity) as GameObject;
                go.transform.SetParent (parentRotatingY,false);

            }
        }
    }
	public void OnClickTopButton(){
		SoundManager.Instance.PlaySE (SE.PLAY);
		Application.LoadLevel ("Top");
	}
}
