// The example does Unity's part: it builds the five scenes in code, as their scene files would hold
// them, sets the fields that the scripts read and hands on the events that the scripts expect.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
    public static void Register()
    {
        // Each name maps to the method that builds that scene when it is loaded; Main loads "Top"
        // first.
        PlayerLoop.RegisterScene("Top", Top);
        PlayerLoop.RegisterScene("Game", Game);
        PlayerLoop.RegisterScene("Result", Result);
        PlayerLoop.RegisterScene("Collection", Collection);
        PlayerLoop.RegisterScene("Ranking", Ranking);
    }

    /// <summary>
    /// SetParent with false keeps local values, so position is local to parent. A pin at (0.6, 0,
    /// 0) under PinManager at (0, 0, 50) sits at world (0.6, 0, 50). A null parent makes a root
    /// object.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// x and y become the anchoredPosition relative to the parent; Program.OnScreen adds these up
    /// the chain to decide what is visible.
    /// </summary>
    static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var rect = new GameObject(name).AddComponent<RectTransform>();
        rect.SetParent(parent, false);
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        var label = Ui(name, parent, x, y).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
    {
        var button = Ui(name, parent, x, y).gameObject.AddComponent<Button>();
        // The listener is wired here, as the Inspector would do it; Program.Tap reaches it through
        // onClick.Invoke.
        button.onClick.AddListener(onClick);
        return button;
    }

    static void Box(GameObject go, Vector3 size, bool isTrigger)
    {
        // Solid boxes get a Rigidbody without gravity and triggers get none. A trigger still fires
        // for the ball, since in Unity physics one Rigidbody between the two colliders is enough.
        if (!isTrigger) go.AddComponent<Rigidbody>().useGravity = false;
        var box = go.AddComponent<BoxCollider>();
        (box.size, box.isTrigger) = (size, isTrigger);
    }

    // Every scene: the AutoInstantiator with the "SoundManager" and "Music" prefabs, a camera and a canvas.
    static RectTransform Framework(GameObject camera = null)
    {
        var sound = GameObject.CreatePrefab("SoundManager");
        sound.AddComponent<AudioSource>();
        var manager = sound.AddComponent<SoundManager>();
        // There is one clip per SE value, in enum order and named after it, because
        // SoundManager.PlaySE indexes seClipList by the enum's number: PLAY is clip 0, SWIPE clip
        // 6.
        foreach (SE se in Enum.GetValues(typeof(SE)))
            manager.seClipList.Add(new AudioClip { name = se.ToString() });
        var music = GameObject.CreatePrefab("Music");
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "BGM" };
        music.AddComponent<Music>();
        Obj("AutoInstantiator").AddComponent<AutoInstantiator>().prefabList.AddRange(new[] { sound, music });
        // Game passes its own camera; other scenes get one at (0, 1, -10). The MainCamera tag is
        // what Camera.main looks for.
        camera = camera ?? Obj("Main Camera", null, new Vector3(0, 1, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The canvas is a root UI object at (0, 0), so a child's anchoredPosition is its offset
        // from the screen centre.
        return Ui("Canvas", null);
    }

    static NameManager Names()
    {
        var names = Obj("NameManager").AddComponent<NameManager>();
        // The sheet is read from Resources by its asset name; the cast throws if the asset found
        // is of another type.
        names.firstNameSheet = (FirstNameSheet)Resources.Load("FirstNameSheet");
        return names;
    }

    static void Top()
    {
        var canvas = Framework();
        var scene = Obj("TopScene").AddComponent<TopScene>();
        var title = Label("Title", canvas, "BOWLING", 0, 300).gameObject;
        scene.titleText = title.AddComponent<TweenUI>();
        var bounce = title.AddComponent<Bounce>();
        (bounce.scale0, bounce.scale1) = (1.1f, 1f);
        // The PLAY button's TweenUI reports the end of its hide tween to OnCompletePlayButtonHide
        // through onCompleteHide.
        scene.playButton = Btn("PLAY", canvas, scene.OnClickPLAY, 0, -200).gameObject.AddComponent<TweenUI>();
        scene.playButton.onCompleteHide.AddListener(scene.OnCompletePlayButtonHide);
        Btn("Menu", canvas, scene.OnClickHideMenuShowButton, 300, -560);
        // The hidden menu starts at y 2000, beyond the 640 half-height, so Collection and Ranking
        // report off screen until the panel is moved.
        scene.hideMenu.panel = Ui("HideMenu", canvas, 0, 2000);
        Btn("Collection", scene.hideMenu.panel, scene.OnClickCollectionButton, -150);
        Btn("Ranking", scene.hideMenu.panel, scene.OnClickRankingButton, 150);
    }

    // The lane runs along +z at y = 0.
    static void Game()
    {
        // The pin rack's origin is 50 along the lane; the camera stands 6 behind it and 3 up,
        // facing it.
        var pins = Obj("PinManager", null, new Vector3(0, 0, 50));
        var camera = Obj("Main Camera", null, new Vector3(0, 3, 44));
        camera.transform.LookAt(pins.transform.position);
        var canvas = Framework(camera);
        var scene = Obj("GameScene").AddComponent<GameScene>();
        scene.bowlingScoreCalculator = scene.gameObject.AddComponent<BowlingScoreCalculator>();

        var punicon = Ui("Punicon", canvas).gameObject.AddComponent<Punicon>();
        // Five child circles, Circle1 to Circle5, are added in that order to the Punicon's circles
        // list.
        for (int i = 1; i <= 5; i++) punicon.circles.Add(Ui("Circle" + i, punicon.transform));

        var ball = Obj("FuguBall");
        ball.tag = "Ball";
        // The ball is a solid 0.4 box without gravity, carrying the Ball tag and the FuguBall
        // script on the same object.
        Box(ball, 0.4f * Vector3.one, false);
        scene.fuguBall = ball.AddComponent<FuguBall>();
        scene.fuguBall.initialVelocity = new Vector3(0, 0, 10);
        scene.fuguBall.accerelateIntensity = new Vector2(4, 4);
        scene.fuguBall.velocityCapMinZ = 5;
        scene.fuguBall.punicon = punicon;
        var spin = ball.AddComponent<RotateAroundAxis>();
        (spin.isAroundX, spin.speed) = (true, 360);
        ball.AddComponent<Resettable>();

        scene.pinManager = pins.AddComponent<PinManager>();
        scene.pinManager.onHitAllPin.AddListener(scene.OnHitAllPin);
        for (int r = 0; r < 4; r++)
            for (int i = 0; i <= r; i++)
            {
                // Four rows make the 10-pin triangle: row r holds r + 1 pins, spaced 0.6 apart and
                // centred by i - r/2, with rows 0.52 apart. Row 3 gives x -0.9, -0.3, 0.3, 0.9 at
                // local z 1.56, which is world z 51.56.
                var pin = Obj("Pin", pins.transform, new Vector3((i - r / 2f) * 0.6f, 0, 0.52f * r));
                pin.tag = "Pin";
                pin.AddComponent<Renderer>();
                Box(pin, new Vector3(0.3f, 1, 0.3f), false);
                pin.AddComponent<Resettable>();
                scene.pinManager.pins.Add(pin.AddComponent<Pin>());
            }

        foreach (var (name, x) in new[] { ("GutterLeft", -1.7f), ("GutterRight", 1.7f) })
        {
            // Each gutter is a 1 x 2 x 55 trigger centred at z 27.5, so it spans z 0 to 55 along
            // one side of the lane, with its inner face at x ±1.2.
            var gutter = Obj(name, null, new Vector3(x, 0, 27.5f));
            Box(gutter, new Vector3(1, 2, 55), true);
            gutter.AddComponent<GutterBox>().gutterAnimator = gutter.AddComponent<Animator>();
        }
        var cameraChange = Obj("CameraChangeBox", null, new Vector3(0, 0, 40));
        // A 4.4-wide trigger lies across the lane at z 40, 10 short of the pins.
        Box(cameraChange, new Vector3(4.4f, 2, 1), true);
        cameraChange.AddComponent<CameraChangeBox>();

        var rotating = camera.AddComponent<RotatingCamera>();
        (rotating.target, rotating.rotateSpeed) = (pins.transform, 10);
        var follow = camera.AddComponent<SmoothFollow>();
        (follow.enabled, follow.target, follow.distance, follow.height) = (false, ball.transform, 6, 2.5f);
        camera.AddComponent<LookAtCamera>().enabled = false;
        camera.AddComponent<Resettable>();

        var audience = Obj("AudienceManager").AddComponent<AudienceManager>();
        for (int i = 0; i < 4; i++)
        {
            // Four spectators alternate sides by i % 2 and step back by i / 2: (-4, 20), (4, 20),
            // (-4, 30), (4, 30). Without gravity they stay put until AudienceManager.FlyingOut
            // switches it on, and Resettable restores it.
            var member = Obj("Audience", audience.transform, new Vector3(i % 2 == 0 ? -4 : 4, 0, 20 + 10 * (i / 2)));
            member.AddComponent<Rigidbody>().useGravity = false;
            member.AddComponent<Resettable>();
        }
        var oni = Obj("Oni", null, new Vector3(0, 4, 56));
        foreach (var x in new[] { -0.5f, 0.5f })
        {
            var eye = Obj("Eye", oni.transform, new Vector3(x, 0, 0));
            eye.AddComponent<Renderer>();
            // The left eye (x -0.5) becomes eye1 and the right one eye2.
            if (x < 0) scene.oni.eye1 = eye.AddComponent<RandomColor>();
            else scene.oni.eye2 = eye.AddComponent<RandomColor>();
        }
        var lane = Obj("Lane", null, new Vector3(0, -0.5f, 27.5f));
        lane.AddComponent<Renderer>();
        lane.AddComponent<MaterialTextureOffset>().materialOffsetSpeed = new Vector2(0, 0.5f);

        scene.goButton = (RectTransform)Btn("Go", canvas, scene.OnClickGoButton).transform;
        scene.nextButton = (RectTransform)Btn("Next", canvas, scene.OnClickNextButton).transform;
        scene.resultButton = (RectTransform)Btn("Result", canvas, scene.OnClickResultButton).transform;
        Btn("ShowReset", canvas, scene.OnClickShowResetPanelButton, 340, 600);
        var panel = Ui("ResetPanel", canvas).gameObject;
        scene.reset.panel = panel;
        scene.reset.resetButton = Btn("Reset", panel.transform, scene.OnClickResetButton, 0, 150).gameObject.AddComponent<TweenShowButton>();
        scene.reset.topButton = Btn("Top", panel.transform, scene.OnClickTopButton).gameObject.AddComponent<TweenShowButton>();
        Btn("Cancel", panel.transform, scene.OnClickCancelResetPanelButton, 0, -150);
        // The panel is switched off only after its buttons are built, so it starts hidden and
        // Program.Print skips it.
        panel.SetActive(false);

        var board = scene.scorePanel = Ui("ScorePanel", canvas, 0, 500).gameObject.AddComponent<ScorePanel>();
        for (int f = 1; f <= 10; f++)
        {
            // Ten frames sit 80 apart from x -360 to 360, the tenth still inside the 400
            // half-width.
            var frame = Ui("Frame" + f, board.transform, -360 + 80 * (f - 1));
            var number = Label("No", frame, f.ToString(), 0, 30).gameObject.AddComponent<MusicShakeScale>();
            number.strength = 0.2f;
            board.frameNumberList.Add(number);
            // Frames 1 to 9 get two ball labels and the tenth gets three, at x -10, 10 and 30. So
            // pinTextList holds 21 labels in play order, and frame f's first ball is entry 2(f -
            // 1).
            for (int b = 1; b <= (f == 10 ? 3 : 2); b++) board.pinTextList.Add(Label("Ball" + b, frame, "", 20 * b - 30));
            board.scoreTextList.Add(Label("Score", frame, "", 0, -30));
        }
    }

    static void Result()
    {
        var canvas = Framework();
        var scene = Obj("ResultScene").AddComponent<ResultScene>();
        scene.scoreText = Label("Score", canvas, "", 0, 400);
        scene.youAreText = Label("YouAre", canvas, "", 0, 250);
        scene.nameText = Label("Name", canvas, "", 0, 150);
        scene.spawnPoint = Obj("SpawnPoint", null, new Vector3(0, 1, 0)).transform;
        scene.confetti = Obj("Confetti");
        scene.confetti.SetActive(false);
        scene.particle = GameObject.CreatePrefab("Particle");
        scene.nameManager = Names();
        scene.levelData = (LevelData)Resources.Load("LevelData");
        scene.debugMode.isDebugScore = false;
        scene.buttons.top = (RectTransform)Btn("Top", canvas, scene.OnClickTopButton, -150, -450).transform;
        scene.buttons.tweet = (RectTransform)Btn("Tweet", canvas, scene.OnClickTweetButton, 150, -450).transform;
    }

    static void Collection()
    {
        var canvas = Framework();
        var spiral = Obj("Spiral");
        var turn = spiral.AddComponent<RotateAroundAxis>();
        (turn.isAroundY, turn.speed) = (true, 10);
        var scene = Obj("CollectionScene").AddComponent<CollectionScene>();
        scene.parentRotatingY = spiral.transform;
        scene.notReleasedPrefab = GameObject.CreatePrefab("NotReleased");
        Btn("Top", canvas, scene.OnClickTopButton, 0, -560);
    }

    static void Ranking()
    {
        var canvas = Framework();
        var scene = Obj("RankingScene").AddComponent<RankingScene>();
        scene.nameManager = Names();
        scene.userName = Ui("UserName", canvas, -100, 560).gameObject.AddComponent<InputField>();
        scene.nameUpdateButton = Btn("UpdateName", canvas, scene.OnClickUpdateUserName, 250, 560);
        // UpdateName starts non-interactable, so Program.Tap refuses it until RankingScene enables
        // it.
        scene.nameUpdateButton.interactable = false;
        var panels = scene.paging.panelsRectTransform = Ui("Panels", canvas);
        (scene.highScore.title, scene.highScore.contentTransform) = Panel(panels, "HighScorePanel", "HIGH SCORE", 0);
        (scene.pinSum.title, scene.pinSum.contentTransform) = Panel(panels, "PinSumPanel", "PIN SUM", 800);
        (scene.collectionNum.title, scene.collectionNum.contentTransform) = Panel(panels, "CollectionPanel", "COLLECTION", 1600);
        // Left pages with false, right with true.
        scene.paging.leftButton = Btn("Left", canvas, () => scene.OnClickPagingButton(false), -350);
        scene.paging.rightButton = Btn("Right", canvas, () => scene.OnClickPagingButton(true), 350);
        Btn("Top", canvas, scene.OnClickTopButton, 0, -560);

        // RankingItem.Initialize finds the labels by the child names Name and Value, so these
        // names must stay as they are.
        var item = scene.rankingItemPrefab = GameObject.CreatePrefab("Item");
        item.AddComponent<RectTransform>();
        item.AddComponent<RankingItem>();
        item.AddComponent<Image>();
        Label("Name", item.transform, "", -100);
        Label("Value", item.transform, "", 100);
    }

    static (Text, Transform) Panel(Transform panels, string name, string title, float x)
    {
        var panel = Ui(name, panels, x);
        // Each title sits at y 450 in its panel; Content is an empty holder at the panel's origin,
        // meant for the rows.
        return (Label("Title", panel, title, 0, 450), Ui("Content", panel));
    }
}
