// The host's part that the Unity editor would hold: the prefabs, resources and the two scenes in build
// order, made headless for the stand-in engine. Art and sounds are blank placeholders.
using System;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The radius on which the snake's ball runs and every ring sits.</summary>
    public const float Radius = 4;
    const float BallRadius = 0.5f;
    // A block's sphere reaches the snake's ball exactly at the edges of its slot: 45 degrees in an
    // eight-slot ring, 90 in a four-slot ring.
    static readonly float SmallBlock = Chord(22.5f) - BallRadius, LongBlock = Chord(45) - BallRadius;

    static float Chord(float degrees) => 2 * Radius * (float)Math.Sin(degrees / 2 * Math.PI / 180);

    public static readonly string[] Colours = { "red", "green", "blue", "yellow" };

    /// <summary>Registers the prefabs, the resources and the scenes; EngineHost.Start then plays them.</summary>
    public static void Register()
    {
        var snakeMaterials = new Material[4];
        var blockMaterials = new Material[5];
        for (int i = 0; i < 4; i++)
            snakeMaterials[i] = blockMaterials[i] = new Material { name = Colours[i], color = new Color(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) };
        blockMaterials[4] = new Material { name = "placeholder", color = new Color(0.5f, 0.5f, 0.5f) };
        var tunnelMaterial = new Material { name = "tunnel", color = new Color(0.2f, 0.2f, 0.2f) };

        GameObject head = Make("SnakeHead");
        head.AddComponent<Rigidbody>();
        Sphere(head, false, Radius, BallRadius, 0);
        Make("ball", head, y: Radius).AddComponent<MeshRenderer>();
        Make("trail", head, y: Radius).AddComponent<TrailRenderer>();
        Make("fire", head, y: Radius, active: false);
        Make("CountText", head, y: Radius).AddComponent<TextMeshPro>();

        GameObject block = Block("Block", SmallBlock, false);
        GameObject longBlock = Block("BlockLong", LongBlock, true);
        GameObject boxBlock = Block("BlockBox", LongBlock, true);
        GameObject crossBlock = Block("BlockCross", SmallBlock, false);
        GameObject ball = Make("Ball");
        Sphere(Make("ball", ball, "Ball", Radius), true, 0, 0.8f, 0);
        GameObject speedUp = Make("SpeedUp", tag: "SpeedUp");
        Sphere(speedUp, true, Radius, 1.2f, 0);
        GameObject endBlock = Make("EndBlock", tag: "LevelEndPoint");
        Sphere(endBlock, true, 0, Radius + 1, 0);
        GameObject segment = Make("Cylinder");
        Make("cylinder", segment).AddComponent<MeshRenderer>();
        Make("cylinder_1", segment).AddComponent<MeshRenderer>();
        GameObject explode = Make("ExplodeEffect"), cheer = Make("CheerEffect");

        GameObject ratePanel = Make("RequesRatePanel");
        RequestRatePanel rate = ratePanel.AddComponent<RequestRatePanel>();
        rate.requestLikePanel = Make("LikePanel", ratePanel);
        rate.requestRatePanel = Make("RatePanel", ratePanel, active: false);
        Button(rate.requestLikePanel, "LikeButton", rate, "like");
        Button(rate.requestLikePanel, "DontLikeButton", rate, "dontLike");
        Button(rate.requestRatePanel, "RateButton", rate, "rate");
        Button(rate.requestRatePanel, "NoThanksButton", rate, "noThanks");
        EngineHost.AddResource("RequesRatePanel", ratePanel);

        GameObject audioManager = Make("AudioManager");
        audioManager.AddComponent<AudioSource>();
        audioManager.AddComponent<AudioManager>().clickSound = Clip("click");
        GameObject crossPlatform = Make("CrossPlatform");
        crossPlatform.AddComponent<CrossPlatform>();
        GameObject leanLocalization = Make("LeanLocalization");

        EngineHost.AddScene("GameLoading", () =>
        {
            GameLoading loading = Make("GameLoading").AddComponent<GameLoading>();
            loading.TitleGame = Make("TitleGame", loading.gameObject);
            loading.slider = Make("Slider", loading.gameObject).AddComponent<Slider>();
            Make("TakeScreenShot").AddComponent<TakeScreenShot>();
        });

        EngineHost.AddScene("StartScene", () =>
        {
            InitGlobalObject init = Make("InitGlobalObject").AddComponent<InitGlobalObject>();
            init.audioManagerPrefab = audioManager;
            init.crossPlatformPrefab = crossPlatform;
            init.leanLocalizationPrefab = leanLocalization;
            Make("LeanTouch").AddComponent<LeanTouch>();

            GameObject canvas = Make("Canvas");
            GameLogic logic = Make("GameLogic").AddComponent<GameLogic>();
            logic.SnakeHeadPrefabs = head;
            logic.roateSpeed = 2;
            logic.materials = snakeMaterials;
            logic.ExplodeEffect = explode;
            logic.CheerEffect = cheer;
            logic.addCoinSound = Clip("coin");
            logic.addScoreSound = Clip("score");
            logic.gameOverSound = Clip("game over");
            logic.gameCheerSound = Clip("cheer");
            logic.gameCanvas = canvas.transform;
            logic.gameStartPanel = Make("StartPanel", canvas);
            RotateForevery decoration = Make("Decoration", logic.gameStartPanel).AddComponent<RotateForevery>();
            decoration.angles = new Vector3(0, 0, 360);
            decoration.speedTime = 4;
            decoration.waitTime = 0.5f;
            logic.gameOverPanel = Make("GameOverPanel", canvas, active: false);
            Button(logic.gameOverPanel, "HomeButton", logic, "BackToStartScene");
            logic.gameOverScoreText = Text(logic.gameOverPanel, "GameOverScoreText");
            logic.bestScoreText = Text(logic.gameOverPanel, "BestScoreText");
            logic.gameContinuePanel = Make("ContinuePanel", canvas, active: false);
            logic.continueBtnBg = Make("ContinueButtonBg", Button(logic.gameContinuePanel, "ContinueButton", logic, "WatchVideoContinueGame")).transform;
            Button(logic.gameContinuePanel, "SkipButton", logic, "TapToSkip");
            logic.timeCountDownText = Text(logic.gameContinuePanel, "CountDownText");
            logic.levelProgress = Make("LevelProgress", canvas, active: false);
            logic.slider = Make("LevelSlider", logic.levelProgress).AddComponent<Slider>();
            logic.startlevelText = Text(logic.levelProgress, "StartLevelText");
            logic.endlevelText = Text(logic.levelProgress, "EndLevelText");
            logic.levelProgressText = Text(logic.levelProgress, "LevelProgressText");
            logic.scoreText = Text(canvas, "ScoreText", false);
            logic.perfectText = Text(canvas, "PerfectText", false);
            logic.perfectText.transform.localScale = new Vector3(0.5f, 1, 1);
            logic.completeText = Text(canvas, "CompleteText", false);

            Make("Main Camera", z: -8).AddComponent<CameraFollow>();
            CreateBlockandBall spawner = Make("Spawner").AddComponent<CreateBlockandBall>();
            spawner.BlockPrefabs = block;
            spawner.BlockLongPrefabs = longBlock;
            spawner.BlockBoxPrefabs = boxBlock;
            spawner.BlockCrossPrefabs = crossBlock;
            spawner.BallPrefabs = ball;
            spawner.SpeedupPrefabs = speedUp;
            spawner.EndBlockPrefabs = endBlock;
            spawner.materials = blockMaterials;
            CreateCylinder tunnel = Make("Tunnel").AddComponent<CreateCylinder>();
            tunnel.CylinderPrefabs = segment;
            tunnel.materials = tunnel.materials2 = new[] { tunnelMaterial };
            for (int z = -12; z <= 36; z += 12)
                UnityEngine.Object.Instantiate(segment, tunnel.transform).transform.position = new Vector3(0, 0, z);
            Make("RequestRateLogic").AddComponent<RequestRateLogic>().canvas = canvas.transform;
        });
    }

    static GameObject Make(string name, GameObject parent = null, string tag = null, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent)
            go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(0, y, z);
        go.tag = tag ?? go.tag;
        go.SetActive(active);
        return go;
    }

    static void Sphere(GameObject go, bool enabled, float y, float radius, float z)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.enabled = enabled;
        sphere.center = new Vector3(0, y, z);
        sphere.radius = radius;
    }

    // A ring slot: the "block" child sits on the radius; long and box blocks have a "midpoint" at its front.
    static GameObject Block(string name, float radius, bool midpoint)
    {
        GameObject root = Make(name);
        GameObject block = Make("block", root, "Block", Radius);
        block.AddComponent<MeshRenderer>();
        Sphere(block, true, 0, radius, 0);
        Make("CountText", block, y: Radius).AddComponent<TextMeshPro>();
        if (midpoint)
            Sphere(Make("midpoint", root, "MidPoint", Radius, -2.5f, false), true, 0, 1.2f, 0);
        return root;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static TextMeshProUGUI Text(GameObject parent, string name, bool active = true) => Make(name, parent, active: active).AddComponent<TextMeshProUGUI>();

    static GameObject Button(GameObject parent, string name, Component target, string method)
    {
        UIButton button = Make(name, parent).AddComponent<UIButton>();
        button.target = target;
        button.method = method;
        return button.gameObject;
    }
}

/// <summary>A UI button as the scene sets it up: a click calls the public method on its target.</summary>
public class UIButton : MonoBehaviour
{
    public Component target;
    public string method;
}
