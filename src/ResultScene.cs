/*
 * Result screen that reveals the score in timed steps, unlocks the level band the score falls in
 * and syncs totals to the Parse data store. Start reads the saved score and then starts the reveal
 * coroutine. Its debug override runs before its first wait, so it also changes the score saved
 * later. The store lookup raises the high score if it is beaten, adds the score to the pin sum and
 * rewrites the collection count, or registers a new record when the lookup faults. The buttons
 * start pushed off-screen and slide back in when the reveal ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Parse;

public class ResultScene : MonoBehaviour {

    [System.Serializable]
    public class DebugMode
    {
        /// <summary>
        /// While on, the shown and saved score is replaced by debugScore.
        /// </summary>
        public bool isDebugScore = true;
        public int debugScore = 123;
    }

    [System.Serializable]
    public class Buttons
    {
        public RectTransform top;
        public RectTransform tweet;
    }

    // スコアテキスト
    public Text scoreText;

    // 称号テキスト，「あなたの順位は◯◯」
    public Text nameText;
    public Text youAreText;

    public Transform spawnPoint;

    // 紙吹雪
    public GameObject confetti;

    // 齧られたFUGU生成時のエフェクト
    public GameObject particle;

    public NameManager nameManager;

    private string userId;
    private int score;

    public LevelData levelData;
    public DebugMode debugMode;
    public Buttons buttons;

    void Start ()
    {
        userId = SystemWrapper.GetDeviceUniqueIdentifier();

        // スコア取得
        score = PlayerPrefs.GetInt(PlayerPrefsKey.score);

        scoreText.text = string.Empty;
        nameText.text = string.Empty;
        youAreText.text = string.Empty;

        StartCoroutine(ShowResult());
        // Pushes the buttons 1000 units down; ShowUI later adds the same 1000 back, so the two
        // calls must stay paired.
        HideUI();

        // ユーザデータ照会
        StartCoroutine(GetUserData());

        // 予めゲーム主題歌を再生
        Music.CurrentSource.Play();

    }

    private IEnumerator GetUserData()
    {
        // Userクエリ取得
        ParseQuery<ParseObject> query = ParseObject.GetQuery(ParseTableName.UserData);

        // データを検索する条件を指定
        query = query.WhereEqualTo(ParseColumnName.userUniqueId, userId);

        // データストアに通知して、検索・取得
        var task = query.FirstAsync();

        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted)
        {
            Debug.Log("ユーザが存在しない");

            // ユーザを初等登録
            RegisterUser();
        }
        else
        {
            // 該当ユーザ情報を取得して，足し込む
            ParseObject parseObject = task.Result;

            Debug.Log("ユーザデータを更新する " + userId);

            

            // HighScore
            float parseHighScore = parseObject.Get<float>(ParseColumnName.highScore);
            if (score > parseHighScore)
            {
                parseObject[ParseColumnName.highScore] = score;
            }

            // PinSum
            float parsePinSum = parseObject.Get<float>(ParseColumnName.pinSum);
            // The pin sum accumulates every result; e.g. a stored 300 plus a score of 120 saves
            // 420.
            parseObject[ParseColumnName.pinSum] = parsePinSum + score;

            // CollectionNum
            parseObject[ParseColumnName.collectionNum] = GetCollectionNum();

            // The collection count is recomputed from local unlock keys, which already include the
            // level ShowResult unlocked; the save is not awaited.
            parseObject.SaveAsync();

        }

        yield return null;
    }

    // フグ図鑑の達成数
    private int GetCollectionNum()
    {
        int collectionNum = 0;

        foreach (var level in levelData.levelList)
        {
            // The key is the prefix plus the level value, and any stored value counts as unlocked
            // because only the key's presence is checked.
            string playerPrefsKey = PlayerPrefsKey.releasedLevelAt + level.level; 

            // 解放済みの項目をカウント
            if (PlayerPrefs.HasKey(playerPrefsKey))
                collectionNum++;
        }

        return collectionNum;
    }

    // User Register
    private void RegisterUser()
    {
        Debug.Log("ユーザ初期登録");
        StartCoroutine(RegisterUserCoroutine());
    }

    private IEnumerator RegisterUserCoroutine()
    {
        // ここで初期名付与
        string randomName = nameManager.GetRandomName();

        // ユーザデータ作成
        ParseObject playerData = new ParseObject(ParseTableName.UserData);
        playerData.Add(ParseColumnName.userUniqueId, userId);
        playerData.Add(ParseColumnName.userName, randomName);
        // A first result seeds both the best score and the pin sum with this score.
        playerData.Add(ParseColumnName.highScore, score);
        playerData.Add(ParseColumnName.pinSum, score);
        playerData.Add(ParseColumnName.collectionNum, GetCollectionNum());
        playerData.SaveAsync();

        yield return null;
    }

    private IEnumerator ShowResult()
    {
        // debug
        if (debugMode.isDebugScore)
            score = debugMode.debugScore;

        // レベルの判定
        var myLevel = levelData.levelList.Find(n => n.minScore <= score && score <= n.maxScore);

        // レベルを解放する
        // PlayerPrefsに文言でセット
        PlayerPrefs.SetInt(PlayerPrefsKey.releasedLevelAt + myLevel.level.ToString(), 1);

        // prefabがnullのものがないか確認しておく
        foreach (var l in levelData.levelList)
        {
            if (l.prefab == null)
                Debug.Log("Data miss " + l.minScore);
        }

        float interval = 0.5f;

        // Steps are 0.5 s apart: the score shows at 0.5 s, the RANK label at 1.0 s, the model at
        // 1.5 s, and the confetti and buttons at 2.0 s.
        yield return new WaitForSeconds(interval);
        // スコア表示
        SoundManager.Instance.PlaySE(SE.PO);
        scoreText.text = score.ToString();

        yield return new WaitForSeconds(interval);
        // 称号の表示
        SoundManager.Instance.PlaySE(SE.PO);
        youAreText.text = "RANK";

        yield return new WaitForSeconds(interval);
        // レベルに見合ったモデルを生成する
        SoundManager.Instance.PlaySE(SE.POIN);
        GameObject go = Instantiate(myLevel.prefab, spawnPoint.transform.position, Quaternion.identity) as GameObject;

        // 回転させる
        var rot = go.AddComponent<RotateAroundAxis>();
        // Three rotators on different axes, at speeds 31, 13 and -7, combine into a tumbling spin.
        rot.isAroundY = true;
        rot.speed = 31;

        var rot2 = go.AddComponent<RotateAroundAxis>();
        rot2.isAroundX = true;
        rot2.speed = 13;

        var rot3 = go.AddComponent<RotateAroundAxis>();
        rot3.isAroundZ = true;
        rot3.speed = -7;

        nameText.text = myLevel.name;

        // エフェクトの生成
        Instantiate(particle, spawnPoint.position + Vector3.forward * 5.0f, Quaternion.identity);

        yield return new WaitForSeconds(interval);
        // 紙吹雪の表示
        confetti.SetActive(true);

        // UIの表示
        ShowUI();
    }

    private void HideUI()
    {
        buttons.top.anchoredPosition = buttons.top.anchoredPosition + Vector2.up * -1000;
        buttons.tweet.anchoredPosition = buttons.tweet.anchoredPosition + Vector2.up * -1000;
    }

    private void ShowUI()
    {
        buttons.top.DOAnchorPos(buttons.top.anchoredPosition + Vector2.up * 1000, 0.5f);
        buttons.tweet.DOAnchorPos(buttons.tweet.anchoredPosition + Vector2.up * 1000, 0.5f);
    }

    // タイトルに戻る
    public void OnClickTopButton()
    {
        Application.LoadLevel("Top");
    }

    // ツイート
    public void OnClickTweetButton()
    {
        StartCoroutine(Tweet());
    }

    private IEnumerator Tweet()
    {
        // Waits for the end of the frame so the finished frame is in place before ReadPixels
        // copies it.
        yield return new WaitForEndOfFrame ();

        // スクリーンショットを撮ってツイート
        int width = Screen.width;
        int height = Screen.height;

        // RGB24 drops alpha, and Apply uploads the read pixels into the texture.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        string hpURL = "http://fugubowl.example";
        string shareText = "Score " + score + " #FUGUBOWL " + hpURL;
        UM_ShareUtility.TwitterShare(shareText, tex);

        // The texture is released as soon as the share call returns.
        Destroy(tex);

        tex = null;
    }
}
