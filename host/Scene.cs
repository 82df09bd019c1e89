// Part of the start: builds in code what the game's Unity scene would hold, joins the parts as the
// inspector would, and wakes them as loading the scene does. Inspector values make one board: col 7,
// row 9, a 720x1280 pixel screen; lengths of the aim are in pixels, the rest in world units.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public MainObjControl main;
    public BallCtr ballCtr;
    public GifCtr gifCtr;
    public Grid grid;
    public Drag drag;
    public MainAudio audio;
    public AdsController ads;
    public MainCanvas canvas;
    public InGameScript inGame;
    public StartGameScript startGame;
    public PauseScript pause;
    public LostScript lost;

    /// <summary>What a press reaches: the button object on its panel and the method's behaviour.</summary>
    public readonly List<(string name, GameObject button, MonoBehaviour target)> buttons = new List<(string, GameObject, MonoBehaviour)>();

    public Scene()
    {
        // Clears the behaviours of any earlier Scene, so only this one's run, and sets the frame
        // count back to zero.
        Engine.Reset();
        // MainState is static, so without this its values would carry over from an earlier Scene.
        MainState.state = MainState.State.Home;
        MainState.stateIngame = MainState.StateIngame.Free;
        Application.bundleIdentifier = "com.example.brickbreaker";
        // The root stays inactive while everything is built, so no behaviour wakes before its
        // fields are joined. Activating the root at the end wakes them all.
        GameObject root = Make("Scene", null, false);

        GameObject camObj = Make("Main Camera", root);
        Camera cam = camObj.AddComponent<Camera>();
        cam.orthographicSize = 6.4f;
        cam.pixelWidth = 720;
        // If the camera's aspect is width over height, as in Unity, CameraControl gets a half
        // width of 6.4 × 720 / 1280 = 3.6 world units.
        cam.pixelHeight = 1280;
        // At y 3.8 with half height 6.4, the view spans y -2.6 to 10.2, which holds the floor at
        // -1 and the ceiling at 8.7.
        camObj.transform.position = new Vector3(0, 3.8f, -10);

        GameObject audioObj = Make("Audio", root);
        audio = audioObj.AddComponent<MainAudio>();
        audio.source = audioObj.AddComponent<AudioSource>();
        // Four clips, since PlaySound indexes them by the four TypeAudio values.
        audio.clips = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
        ads = Make("Ads", root).AddComponent<AdsController>();

        // Templates sit under an inactive object, so they never wake or update. Instantiate
        // detaches each copy and wakes it when the template itself is active.
        GameObject prefabs = Make("Prefabs", root, false);
        GameObject brick = Sprite("Brick", prefabs);
        Unit unit = brick.AddComponent<Unit>();
        unit.colorState = new[] { new Color(1, 0.8f, 0.2f), new Color(1, 0.4f, 0.3f), new Color(0.9f, 0.2f, 0.6f), new Color(0.4f, 0.4f, 1) };
        // The text is a child of the brick, so Instantiate points each copy's Unit at its own
        // TextMesh.
        unit.text = Make("Text", brick).AddComponent<TextMesh>();

        GameObject mainObj = Make("MainObjControl", root);
        main = mainObj.AddComponent<MainObjControl>();
        main.camCtr = camObj.AddComponent<CameraControl>();
        main.ballCtr = ballCtr = mainObj.AddComponent<BallCtr>();
        ballCtr.ballPrefab = Sprite("Ball", prefabs);
        ballCtr.speed = 15;
        ballCtr.radius = 0.12f;
        ballCtr.delay = 0.08f;
        // A ball turns once its centre passes the ceiling minus the radius, which is 8.58.
        ballCtr.ceiling = 8.7f;
        ballCtr.floor = -1;
        main.gifCtr = gifCtr = mainObj.AddComponent<GifCtr>();
        gifCtr.ballPrefab = Sprite("BallGif", prefabs);
        // BallCtr.HitMap reads the Unit type of whatever sits in the grid, so gift balls and stars
        // carry a Unit just as bricks do.
        gifCtr.ballPrefab.AddComponent<Unit>();
        gifCtr.starPrefab = Sprite("Star", prefabs);
        gifCtr.starPrefab.AddComponent<Unit>();
        gifCtr.starDropPrefab = Sprite("StarDrop", prefabs);
        gifCtr.listBallDisable = new List<GameObject>();
        gifCtr.listStarDisable = new List<GameObject>();
        gifCtr.listStarDropDisable = new List<GameObject>();
        gifCtr.startFallSpeed = 3;
        gifCtr.fallingG = 10;
        gifCtr.duration = 0.6f;
        gifCtr.speedR = 360;
        main.grid = grid = mainObj.AddComponent<Grid>();
        grid.brickPrefab = brick;
        grid.row = 9;
        grid.col = 7;
        grid.duration = 0.2f;
        grid.delayNewLine = 0.3f;
        grid.listBrickDisable = new List<Unit>();
        main.boomCtr = mainObj.AddComponent<BoomCtr>();
        main.boomCtr.boomPrefab = Sprite("Boom", prefabs);
        // The pool starts empty, so the first burst is instantiated and later ones reuse finished
        // bursts.
        main.boomCtr.listBoomDisable = new List<GameObject>();
        main.boomCtr.duration = 0.3f;
        main.drag = drag = mainObj.AddComponent<Drag>();
        drag.cam = cam;
        drag.arrow = Sprite("Arrow", root).transform;
        // Ten dots for the aim line; Show prints the first and the last.
        drag.listCircle = new Transform[10];
        for (int i = 0; i < drag.listCircle.Length; i++)
            drag.listCircle[i] = Sprite("Dot", root).transform;
        drag.finger = Sprite("Finger", root);
        drag.line = Make("Line", root).AddComponent<LineRenderer>();
        drag.minLenght = 40;
        drag.circleFirstDistance = 0.6f;
        drag.minCirlceDistance = 0.35f;
        drag.maxCirlceDistance = 0.7f;
        drag.minCirlceScale = 0.1f;
        drag.maxCirlceScale = 0.2f;
        drag.arrowDistance = 0.5f;
        drag.FDistance = 0.005f;
        drag.FScale = 0.0008f;
        drag.maxDegree = 80;
        // 3.48 is the half width 3.6 less the ball radius 0.12, the same limit at which BallCtr
        // turns the balls.
        drag.edge = 3.48f;

        GameObject canvasObj = Make("Canvas", root);
        canvas = canvasObj.AddComponent<MainCanvas>();
        FaderScript fader = canvas.faderScript = canvasObj.AddComponent<FaderScript>();
        fader.duration = 0.3f;

        // Canvas child order decides which panel Program treats as topmost. The order is InGame,
        // Start, Pause, Continue, Lost, Exit, Fader, with later ones on top.
        GameObject hud = Make("InGame", canvasObj);
        canvas.inGameScript = inGame = hud.AddComponent<InGameScript>();
        inGame.levelText = Text("Level", hud, "0");
        inGame.starText = Text("Stars", hud, "0");
        // Made with a RectTransform, which replaced its Transform, so the GetComponent below finds
        // it.
        inGame.tutorial = Make("Tutorial", hud, false, true);
        FingerTutorial finger = inGame.tutorial.AddComponent<FingerTutorial>();
        finger.rec = inGame.tutorial.GetComponent<RectTransform>();
        finger.duration = 1;
        finger.min = -100;
        finger.max = 100;
        GameObject speed = Make("Speed", hud);
        OnClickCanvasButton2 speedButton = speed.AddComponent<OnClickCanvasButton2>();
        speedButton.timeScale = 3;
        // The speed button is entered once for each pointer handler, because Press calls the
        // method named in the entry.
        buttons.Add(("OnClickCanvasButton2.OnPointerDown", speed, speedButton));
        buttons.Add(("OnClickCanvasButton2.OnPointerUp", speed, speedButton));
        buttons.Add(("OnClickCanvasButton2.OnPointerExit", speed, speedButton));

        // Start is the only panel active at launch; the others wake when first shown.
        GameObject startPanel = Panel("Start", canvasObj, true);
        canvas.startGame = startGame = startPanel.AddComponent<StartGameScript>();
        startGame.rec = startPanel.GetComponent<RectTransform>();
        startGame.group = startPanel.GetComponent<CanvasGroup>();
        startGame.soundOn = new Sprite { name = "on" };
        startGame.soundOff = new Sprite { name = "off" };
        startGame.sound1 = Make("Sound1", startPanel).AddComponent<Image>();
        startGame.sound2 = Make("Sound2", startPanel).AddComponent<Image>();
        startGame.sound3 = Make("Sound3", startPanel).AddComponent<Image>();
        UIMove title = Make("Title", startPanel, true, true).AddComponent<UIMove>();
        title.speed = 50;
        title.G = 100;
        title.F = 10;
        Button(startPanel, startGame, "StartPlayGame");
        Button(startPanel, startGame, "SoundClick");
        Button(startPanel, startGame, "MoreClick");
        Button(startPanel, startGame, "RateClick");

        GameObject pausePanel = Panel("Pause", canvasObj, false);
        canvas.pause = pause = pausePanel.AddComponent<PauseScript>();
        pause.group = pausePanel.GetComponent<CanvasGroup>();
        // The pause button sits on the HUD but calls PauseScript, so it answers only while InGame
        // is topmost.
        Button(hud, pause, "PauseGame");
        Button(pausePanel, pause, "UnPause");
        Button(pausePanel, pause, "HomeButton");

        GameObject continuePanel = Panel("Continue", canvasObj, false);
        inGame.continueGroup = continuePanel.GetComponent<CanvasGroup>();
        inGame.starButton = Button(continuePanel, inGame, "StarContinue");
        // The cost text is a child of the star button. While the button is hidden, Show's text
        // list leaves the cost out, because GetComponentsInChildren skips inactive children.
        inGame.costText = Text("Cost", inGame.starButton, "");
        inGame.videoButton = Button(continuePanel, inGame, "VideoContinue");
        Button(continuePanel, inGame, "Decline");

        GameObject lostPanel = Panel("Lost", canvasObj, false);
        canvas.lostScript = lost = lostPanel.AddComponent<LostScript>();
        lost.group = lostPanel.GetComponent<CanvasGroup>();
        Button(lostPanel, lost, "Replay");
        // This has the same entry name as the Pause panel's home button; Program tells the two
        // apart by which panel is topmost.
        Button(lostPanel, pause, "HomeButton");

        // Exit is not a Panel, so it has no CanvasGroup; ExitScript shows and hides it itself.
        GameObject exitPrompt = Make("Exit", canvasObj, false);
        canvas.exit = exitPrompt.AddComponent<ExitScript>();
        canvas.exit.wait = 2;
        Text("Prompt", exitPrompt, "Press back again to exit");

        // Fader is the last canvas child, so while it shows it is topmost and no button answers.
        fader.fader = Panel("Fader", canvasObj, false).GetComponent<CanvasGroup>();

        // Activating the root wakes its active objects in tree order, with Awake then OnEnable for
        // each behaviour. Start runs later, in the first frame.
        root.SetActive(true);
    }

    /// <summary>
    /// The RectTransform is added before the object is parented, because it replaces the Transform
    /// that SetParent puts in the parent's child list.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, bool rect = false)
    {
        var made = new GameObject(name);
        if (rect)
            made.AddComponent<RectTransform>();
        made.SetActive(active);
        made.transform.SetParent(parent == null ? null : parent.transform);
        return made;
    }

    static GameObject Sprite(string name, GameObject parent)
    {
        GameObject made = Make(name, parent);
        made.AddComponent<SpriteRenderer>();
        return made;
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject made = Make(name, parent, active, true);
        made.AddComponent<CanvasGroup>();
        return made;
    }

    static Text Text(string name, GameObject parent, string text)
    {
        Text made = Make(name, parent).AddComponent<Text>();
        made.text = text;
        return made;
    }

    /// <summary>
    /// The object takes the method's name, and the entry reads "&lt;type&gt;.&lt;method&gt;", the
    /// form that Press splits on the dot.
    /// </summary>
    GameObject Button(GameObject panel, MonoBehaviour target, string method)
    {
        GameObject made = Make(method, panel);
        buttons.Add((target.GetType().Name + "." + method, made, target));
        return made;
    }
}
