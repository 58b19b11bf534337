/*
 * 场景: the objects of Scenes/StartScene, Scenes/SampleScene and Scenes/ClearScene, laid out in code with the
 * names, children and Inspector values that the scripts look up. Objects found by GameObject.Find are active at
 * load; the panels that the scripts hide or show start as the scripts expect.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder creates one scene's objects when EngineHost loads that scene by name. The order of
/// creation inside a builder matters wherever one script's Awake reads data that another sets up.
/// </summary>
public static class SceneLayouts
{
    public static void Register()
    {
        // These names must match the names used in scene loads; Program starts with
        // "Scenes/StartScene".
        EngineHost.RegisterScene("Scenes/StartScene", StartScene);
        EngineHost.RegisterScene("Scenes/SampleScene", SampleScene);
        EngineHost.RegisterScene("Scenes/ClearScene", ClearScene);
    }

    /// <summary>
    /// 开始菜单: Buttones 0 start, 1 level list, 2 close list (inside the list), 3 quit, 4 sound, 5 music,
    /// 6 language; the level list with its "Content"; the reset button and its confirm panel; the menu board.
    /// </summary>
    static void StartScene()
    {
        Camera camera = MainCamera();
        Transform gridS = new GameObject("GridS").transform;
        AudioSource bgm = new GameObject("BGM_obj").AddComponent<AudioSource>();
        // 先于菜单: MainCamera_script.Awake 给新存档设 Next 和 max, 关卡列表的 Awake 要读到
        MainCamera_script main = Singleton(true, camera, gridS, bgm);
        // The start scene's MainCamera_script is given the JSON stored at Resources path
        // Json/StartScene.
        main.JsonFile = Resources.Load<TextAsset>("Json/StartScene");

        GameObject canvas = Ui(null, "MainCanvas");
        canvas.AddComponent<AudioSource>();
        StartUI_script startUI = canvas.AddComponent<StartUI_script>();
        startUI.BGM = bgm;
        startUI.Music_btnImage = BoardPrefabs.Sprites("sound_on", "sound_off", "music_on", "music_off");
        // The list is created before the buttons so that Back_btn, index 2, can be parented inside
        // it.
        GameObject list = Ui(canvas, "SelectList_obj");
        startUI.SelectList_obj = list;
        string[] names = { "Start_btn", "SelectLevel_btn", "Back_btn", "Quit_btn", "Music_btn", "Bgm_btn", "Language_btn" };
        startUI.Buttones = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
            startUI.Buttones[i] = Btn(i == 2 ? list : canvas, names[i], true);

        // Awake 建好关卡按钮后把列表隐藏
        GameObject content = Ui(list, "Content");
        content.AddComponent<AudioSource>();
        ChooseALevel_script choose = content.AddComponent<ChooseALevel_script>();
        // Resources.Load runs when the scene is built, after Layouts.Register has registered every
        // prefab, so the registration order in Layouts does not matter.
        choose.Button_obj = Resources.Load<GameObject>(BoardPrefabs.LevelButtonPath);
        choose.SelectList_obj = list;
        // A single "locked" sprite is handed to the level list.
        choose.btnSprites = new Sprite("locked");

        // 重新挑战: 按钮打开确认面板, 取消关掉它; 确定由 StartUI_script 接上
        Button clearAll = Btn(canvas, "ClearAll_btn", true);
        GameObject tips = Ui(canvas, "ClearAllTips");
        Btn(tips, "ClearEnter", true);
        Label(tips, "ClearAllTipsText");
        // Both listeners only switch the panel's active state.
        Btn(tips, "ClearCancel", true).onClick.AddListener(() => tips.SetActive(false));
        clearAll.onClick.AddListener(() => tips.SetActive(true));
    }

    /// <summary>
    /// 关卡: the HUD (restart, pause, retry count, level label, time limit, click limit), the end/pause panel
    /// "MainCanvas/GameOverUi", the out-of-retries panel, the tips panel, the music source and the bullet pool.
    /// </summary>
    static void SampleScene()
    {
        Camera camera = MainCamera();
        Transform gridS = new GameObject("GridS").transform;
        AudioSource bgm = new GameObject("BGM_obj").AddComponent<AudioSource>();
        new GameObject("ObjectPool").AddComponent<ObjectPool>();

        GameObject canvas = Ui(null, "MainCanvas");
        Button restart = Btn(canvas, "ReStart_Btn", true);
        // Stop_Btn has no "Text" child; GameController is given the pause and resume sprites for
        // it.
        Button stop = Btn(canvas, "Stop_Btn", false);
        Text reCount = Label(canvas, "ReCount_text");
        Text checkPoint = Label(canvas, "CheckPoint_Text");

        // 次数用尽面板
        GameObject countNull = Ui(canvas, "CountNullUi");
        CountNullUI_script countNullUI = countNull.AddComponent<CountNullUI_script>();
        countNullUI.Text = Label(countNull, "CountNullText");
        countNullUI.LetMeSee_Btn = Btn(countNull, "LetMeSee_Btn", true);
        countNullUI.wait_Btn = Btn(countNull, "wait_Btn", true);
        countNullUI.NextLevel_Btn = Btn(countNull, "NextLevel_Btn", true);
        countNullUI.TestMin_txt = Label(countNull, "TestMin_txt");
        countNullUI.NotPassText = Label(countNull, "NotPassText");
        // The panel is deactivated after its children are built, so they stay inactive in the
        // hierarchy and "show" leaves them out until the panel is activated.
        countNull.SetActive(false);

        // 结束/暂停面板: 结果文字和下一关按钮由 GameOver/Pass 打开
        GameObject overObj = Ui(canvas, "GameOverUi");
        overObj.AddComponent<Image>();
        GameOverUi over = overObj.AddComponent<GameOverUi>();
        over.ThisSource = overObj.AddComponent<AudioSource>();
        over.BtnClick = overObj.AddComponent<AudioSource>();
        over.successTxt = Label(overObj, "successTxt");
        // Each result label has its own "Text" child and starts hidden.
        Label(over.successTxt.gameObject, "Text");
        over.successTxt.gameObject.SetActive(false);
        over.failedTxt = Label(overObj, "failedTxt");
        Label(over.failedTxt.gameObject, "Text");
        over.failedTxt.gameObject.SetActive(false);
        // The same ReCount_text is given to GameOverUi here and to GameController below, so both
        // write one label.
        over.ReCount_text = reCount;
        over.restartBtn = Btn(overObj, "restartBtn", true);
        over.NextBtn = Btn(overObj, "NextBtn", true);
        over.NextBtn.gameObject.SetActive(false);
        over.Home_btn = Btn(overObj, "Home_btn", true);
        over.Music_btn = Btn(overObj, "Music_btn", false);
        over.Bgm_btn = Btn(overObj, "Bgm_btn", false);
        over.Music_btnImage = BoardPrefabs.Sprites("sound_on", "sound_off", "music_on", "music_off");
        // No positions are set for the two markers, so both sit at the panel's origin.
        over.btnPos = new Transform[] { Ui(overObj, "btnPos_0").transform, Ui(overObj, "btnPos_1").transform };
        over.CountNullUi = countNull;

        Text timerText = Label(canvas, "Timer_obj");
        // The timer script goes on the Timer_obj label itself and is linked to the GameOverUi.
        Timer_obj_script timer = timerText.gameObject.AddComponent<Timer_obj_script>();
        timer.OverUi_script = over;
        // The label sits one level down, at MainCanvas/ClickKeyNumber/ClickKeyNumberText.
        Text clickNumber = Label(Ui(canvas, "ClickKeyNumber"), "ClickKeyNumberText");

        // 提示面板: 子物体 0 是提示图, "我知道了"按钮关掉面板
        GameObject tips = Ui(canvas, "Test_0");
        Ui(tips, "TestImage").AddComponent<Image>();
        Button iKnowBtn = Btn(tips, "IKnow_btn", true);
        iKnowBtn.gameObject.AddComponent<AudioSource>();
        IKnow_script iKnow = iKnowBtn.gameObject.AddComponent<IKnow_script>();
        // The tip panel is inactive at load, so a click on MainCanvas/Test_0/IKnow_btn finds
        // nothing until the panel is shown.
        iKnowBtn.onClick.AddListener(iKnow.BtnClick);
        tips.SetActive(false);

        // Here the singleton is created after the UI it is linked to; in StartScene it comes
        // before the menu.
        MainCamera_script main = Singleton(false, camera, gridS, bgm);
        main.Test_0 = tips;
        main.Timer_obj_script = timer;
        main.ClickKeyNumberText = clickNumber;
        // GameController is on the same object as MainCamera_script, so GetComponent finds it.
        GameController game = main.GetComponent<GameController>();
        game.ReStart_Btn = restart;
        game.Stop_Btn = stop;
        game.ReCount_text = reCount;
        game.CheckPoint_Text = checkPoint;
        game.Stop_Sprites = BoardPrefabs.Sprites("pause", "resume");
        game.CountNullUi = countNull;
    }

    // 通关: 回首页按钮(带 ClearUI_script), 两行文字和重玩次数
    static void ClearScene()
    {
        GameObject canvas = Ui(null, "MainCanvas");
        Label(canvas, "Text1");
        Label(canvas, "Text2");
        Label(Ui(canvas, "Count"), "RestartCountText");
        Button back = Btn(canvas, "BackMenu_btn", true);
        ClearUI_script clear = back.gameObject.AddComponent<ClearUI_script>();
        clear.BtnClick = back.gameObject.AddComponent<AudioSource>();
        clear.LoadWin = back.gameObject.AddComponent<AudioSource>();
        clear.OpenBox = back.gameObject.AddComponent<AudioSource>();
        back.onClick.AddListener(clear.btnClick);
        // ClearScene's UnitySingletonObj holds only Languages, with no GameController or
        // MainCamera_script.
        new GameObject("UnitySingletonObj").AddComponent<Languages>();
    }

    /// <summary>
    /// "UnitySingletonObj", where UnitySingleton finds GameController, MainCamera_script and Languages.
    /// </summary>
    static MainCamera_script Singleton(bool isStartScene, Camera camera, Transform gridS, AudioSource bgm)
    {
        // StartScene and SampleScene each build their own object with this name.
        GameObject go = new GameObject("UnitySingletonObj");
        go.AddComponent<AudioSource>();
        GameController game = go.AddComponent<GameController>();
        MainCamera_script main = go.AddComponent<MainCamera_script>();
        go.AddComponent<Languages>();
        main.IsStartScene = isStartScene;
        main.Grid = Resources.Load<GameObject>(BoardPrefabs.GridPath);
        main.GridS = gridS;
        main.MainCamera = camera;
        game.mainCamera_Script = main;
        game.BGM_obj = bgm;
        // The ReCTimer prefab is only loaded here; this method does not instantiate it.
        game.ReCTimer = Resources.Load<GameObject>(BoardPrefabs.ReCTimerPath);
        return main;
    }

    static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        // The camera is placed at z -10.
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    static GameObject Ui(GameObject parent, string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Text Label(GameObject parent, string name)
    {
        return Ui(parent, name).AddComponent<Text>();
    }

    // 按钮: Image 和 Button, 有文字的带子物体 "Text"(子物体 0)
    static Button Btn(GameObject parent, string name, bool withText)
    {
        GameObject go = Ui(parent, name);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // withText is false only for Stop_Btn and the GameOverUi's Music_btn and Bgm_btn.
        if (withText)
            Label(go, "Text");
        return button;
    }
}
