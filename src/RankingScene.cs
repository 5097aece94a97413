/*
 * Ranking screen backed by a Parse data store. On start it looks up this device's record, fills
 * the name field and appends the player's own three totals to the board titles; if the lookup
 * faults, it registers a new record under a random name instead. The high score, pin sum and
 * collection boards are each refilled by their own coroutine with the top entries in descending
 * order. Paging slides a strip of panels between the three boards. Name edits save to the cached
 * record, or to a new one, and the update path then reloads the boards.
 */
using UnityEngine;
using System.Collections;
using Parse;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using DG.Tweening;

public class RankingScene : MonoBehaviour {

    /// <summary>
    /// Content holds the ranking rows; the title text gets this player's own value appended.
    /// </summary>
    [System.Serializable]
    public class HighScore
    {
        public Transform contentTransform;
        public Text title;
    }

    [System.Serializable]
    public class PinSum
    {
        public Transform contentTransform;
        public Text title;
    }

    [System.Serializable]
    public class CollectionNum
    {
        public Transform contentTransform;
        public Text title;
    }

    [System.Serializable]
    public class Paging
    {
        public Button leftButton;
        public Button rightButton;
        public int page;
        public RectTransform panelsRectTransform;

        /// <summary>
        /// Locks both arrows while a slide tween runs, so taps cannot stack moves.
        /// </summary>
        public void SetInteractable(bool b)
        {
            leftButton.interactable = b;
            rightButton.interactable = b;
        }

        public void SetActive(bool b)
        {
            leftButton.gameObject.SetActive(b);
            rightButton.gameObject.SetActive(b);
        }
    }

    [System.Serializable]
    public class DebugMode
    {
        /// <summary>
        /// When set, Start also writes dummyDataNum fake records to the store alongside the normal
        /// load.
        /// </summary>
        public bool isGenerateDummyData = false;
        public int dummyDataNum = 60;
    }

    // 表示上限数
    public int itemLimit = 50;

    public string userId;
    public InputField userName;
    public Button nameUpdateButton;
    /// <summary>
    /// Cached store record for this device. It is set by the lookup, by registration or by the
    /// first name save, and later name updates reuse it.
    /// </summary>
    private ParseObject nameObject;

    public NameManager nameManager;

    public GameObject rankingItemPrefab;

    public HighScore highScore;
    public PinSum pinSum;
    public CollectionNum collectionNum;
    public Paging paging;
    public DebugMode debugMode;

    public void OnClickTopButton()
    {
        SoundManager.Instance.PlaySE(SE.PLAY);
        Application.LoadLevel("Top");
    }

    public void OnClickPagingButton(bool isRightButton)
    {
        SoundManager.Instance.PlaySE(SE.SWIPE);

        float panelSizeX;
        // Right moves to the next board by shifting the strip 800 units left; left does the
        // opposite. The page is kept within 0 to 2 because UpdateLRButton hides the arrow at each
        // end.
        if(isRightButton)
        {
            paging.page++;
            panelSizeX = -800;
        }
        else
        {
            paging.page--;
            panelSizeX = 800;
        }

        var panelsAnchoredPosition = paging.panelsRectTransform.anchoredPosition;

        // The tween targets the current position plus the offset; interaction resumes in
        // OnCompleteRankingSlide once it ends.
        paging.SetInteractable(false);
        paging.panelsRectTransform.DOAnchorPos(panelsAnchoredPosition + Vector2.right * panelSizeX, 0.1f)
            .OnComplete(OnCompleteRankingSlide);

        UpdateLRButton();
    }

    private void UpdateLRButton()
    {
        paging.SetActive(true);
        // Both arrows are shown first, then any arrow pointing past page 0 or page 2 is hidden;
        // e.g. page 2 hides only the right arrow.
        if (paging.page == 0) paging.leftButton.gameObject.SetActive(false);
        if (paging.page == 2) paging.rightButton.gameObject.SetActive(false);
    }

    private void OnCompleteRankingSlide()
    {
        paging.SetInteractable(true);
    }

    void Start ()
    {
        Initialize();
    }

    private void Initialize()
    {
        Debug.Log("初期化");
        // The device id is the record key for lookup, registration and name updates, so it is set
        // before those coroutines start.
        userId = SystemWrapper.GetDeviceUniqueIdentifier();

        // ユーザーデータ照会
        StartCoroutine(GetUserData());

        // ランキング更新
        UpdateRanking();

        // ダミーランキングデータの生成
        if (debugMode.isGenerateDummyData) StartCoroutine(GenerateDummyData());

        // 右左ボタン
        UpdateLRButton();
    }

    private void UpdateRanking()
    {
        Debug.Log("ランキング更新");

        // The three boards load concurrently, and each clears and rebuilds only its own content.
        StartCoroutine(GetRanking(highScore.contentTransform, ParseColumnName.highScore));
        StartCoroutine(GetRanking(pinSum.contentTransform, ParseColumnName.pinSum));
        StartCoroutine(GetRanking(collectionNum.contentTransform, ParseColumnName.collectionNum));
    }

    private IEnumerator GenerateDummyData()
    {
        for (int i = 0; i < debugMode.dummyDataNum; i++)
        {
            Debug.Log("debug " + i);

            // One shared potential ties the three values together, so a fake player is strong or
            // weak on every board; e.g. 0.5 gives high score 125-174, pin sum 500-999 and
            // collection 20-39.
            float potential = Random.value;
            int highScore = (int)(potential*250) + Random.Range(0, 50);
            int pinSum = (int)(potential * 1000) + Random.Range(0, 500);
            int collectionNum = (int)(potential * 41) + Random.Range(0, 20);

            ParseObject playerData = new ParseObject(ParseTableName.UserData);
            // Fake ids are the loop index padded to four digits; e.g. 7 becomes 0007.
            playerData.Add(ParseColumnName.userUniqueId, i.ToString("D4"));
            playerData.Add(ParseColumnName.userName, nameManager.GetRandomName());
            playerData.Add(ParseColumnName.highScore, highScore);
            playerData.Add(ParseColumnName.pinSum, pinSum);
            playerData.Add(ParseColumnName.collectionNum, collectionNum);

            var saveTask = playerData.SaveAsync();

            // Each save is polled to completion before the next record starts, so writes go one at
            // a time; a fault is only logged and the loop continues.
            while (!saveTask.IsCompleted)
                yield return null;

            if (saveTask.IsFaulted)
            {
                //ハンドル処理
                Debug.Log(saveTask.Exception.Message);
                Debug.Log("task.IsFaulted");
            }
        }

        yield return null;
    }

    // Ranking
    private IEnumerator GetRanking(Transform contentTransform, string orderByColumnName)
    {
        // content転換前に子を削除
        foreach (Transform child in contentTransform)
            Destroy(child.gameObject);

        // クエリを生成
        ParseQuery<ParseObject> query = ParseObject.GetQuery(ParseTableName.UserData);

        // ランキング取得件数
        query = query.Limit(itemLimit);

        // ランキングを取る項目を指定
        query = query.OrderByDescending(orderByColumnName);

        // データストアに通知して、検索・取得
        var task = query.FindAsync();

        // Polls once per frame so the main thread keeps running. The old rows were destroyed
        // above, so the board is empty while this waits and stays empty on a fault.
        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted)
        {
            //ハンドル処理
            Debug.Log("error");
        }
        else
        {
            // 検索成功
            // 取得した名前を表示する
            IEnumerable<ParseObject> list = task.Result;

            // 背景色決定用
            bool isColorGray = false;

            foreach (var obj in list)
            {
                // ユーザ名を取得
                string name = obj.Get<string>(ParseColumnName.userName);
                // The ranked column is read as float whichever column it is, and that value is
                // handed to the row.
                float value = obj.Get<float>(orderByColumnName);

                // UIにスコア情報を配置
                GameObject newItem = (GameObject)Instantiate(rankingItemPrefab);
                newItem.name = "Item";
                // false keeps the prefab's local layout rather than its world position, which
                // suits UI children.
                newItem.transform.SetParent(contentTransform, false);

                var itemComponent = newItem.GetComponent<RankingItem>();
                itemComponent.Initialize();
                itemComponent.SetName(name);
                itemComponent.SetValue(value);
                if (isColorGray)
                    itemComponent.SetColor(new Color(0.9f, 0.9f, 0.9f));


                // Flips after every row, so the 2nd, 4th and later even rows get the light grey
                // background.
                isColorGray = !isColorGray;
            }
        }
        yield return null;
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

        // UIのUserNameを更新
        userName.text = randomName;

        // ユーザデータ作成（初回ユーザ登録）
        ParseObject playerData = new ParseObject(ParseTableName.UserData);
        playerData.Add(ParseColumnName.userUniqueId, userId);
        playerData.Add(ParseColumnName.userName, randomName);
        playerData.Add(ParseColumnName.highScore, 0);
        playerData.Add(ParseColumnName.pinSum, 0);
        playerData.Add(ParseColumnName.collectionNum, 0);
        // The save is started without waiting. nameObject points at the new record right away, so
        // a name edit made meanwhile takes the update path.
        playerData.SaveAsync();
        nameObject = playerData;

        yield return null;
    }

    // Get User Data
    private IEnumerator GetUserData()
    {
        // Userクエリ取得
        ParseQuery<ParseObject> UIdquery = ParseObject.GetQuery(ParseTableName.UserData);

        // データを検索する条件を指定
        UIdquery = UIdquery.WhereEqualTo(ParseColumnName.userUniqueId, userId);

        // データストアに通知して、検索・取得
        var queryTask = UIdquery.FirstAsync();

        while (!queryTask.IsCompleted)
            yield return null;

        // Any fault is handled as a device with no record: a record is created and each title
        // shows 0.
        if (queryTask.IsFaulted)
        {
            //ハンドル処理
            RegisterUser();
            // Titles are appended to, so the text set in the scene acts as the label in front of
            // the value; e.g. "HIGH SCORE" becomes "HIGH SCORE 0".
            highScore.title.text += " " + 0;
            pinSum.title.text += " " + 0;
            collectionNum.title.text += " " + 0;
        }
        else
        {
            // 持ち点情報の取得に成功しました
            nameObject = queryTask.Result;

            // UIへ反映
            userName.text = nameObject.Get<string>(ParseColumnName.userName);
            highScore.title.text += " " + nameObject.Get<float>(ParseColumnName.highScore);
            pinSum.title.text += " " + nameObject.Get<float>(ParseColumnName.pinSum);
            collectionNum.title.text += " " + nameObject.Get<float>(ParseColumnName.collectionNum);
        }

        // Enabled once the lookup settles either way, so by then nameObject is set or registration
        // has started.
        nameUpdateButton.interactable = true;
        yield return null;
    }

    // Name Update
    public void OnClickUpdateUserName()
    {
        // ボタン停止
        nameUpdateButton.interactable = false;

        // 送信処理開始
        StartCoroutine(NameUpdateCoroutine());
    }
    
    /// <summary>
    /// Saves the typed name. With no cached record it creates one holding only the id and the name;
    /// otherwise it updates the cached record. Both paths wait for the save, log the outcome and
    /// re-enable the button, and only the update path reloads the boards.
    /// </summary>
    private IEnumerator NameUpdateCoroutine()
    {
        // まだプレーヤーデータが存在しないとき
        if (nameObject == null)
        {
            ParseObject newName = new ParseObject(ParseTableName.UserData);
            newName[ParseColumnName.userUniqueId] = userId;
            newName[ParseColumnName.userName] = userName.text;

            Debug.Log("名前の新規作成を送信しました");
            var task = newName.SaveAsync();

            while (task.IsCompleted == false)
                yield return null;

            if (task.IsFaulted)
            {
                Debug.Log("create fail");
            }
            else
            {
                Debug.Log("create success");
            }

            nameUpdateButton.interactable = true;

            // The new object is cached even if its save faulted, so the next click takes the
            // update path.
            nameObject = newName;
        }
        // プレーヤーデータが存在するとき
        else
        {
            nameObject[ParseColumnName.userName] = userName.text;
            Debug.Log("名前の更新情報を送信しました");

            var task = nameObject.SaveAsync();

            while (task.IsCompleted == false)
                yield return null;

            if (task.IsFaulted)
            {
                Debug.Log("update fail");
            }
            else
            {
                Debug.Log("update success");
            }

            nameUpdateButton.interactable = true;

            // ランキングを更新する
            UpdateRanking();
        }
    }

    private void UpdateName(ParseObject parseObject)
    {
        // Sets a fixed name on the given record and starts the save without waiting.
        parseObject[ParseColumnName.userName] = "@sample_player";
        parseObject.SaveAsync();
    }
}
