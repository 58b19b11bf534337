/*
 * Runs one level: each load spends one retry from the saved "ReCount", starts a refill countdown
 * when the count is below ReMax, and starts background music. The restart and pause buttons, the
 * Over and PassLevel coroutines and the focus handler share the same PlayerPrefs keys and the
 * static countdown values on ReCTimer_script. This keeps the count in step across scene reloads
 * and time spent away from the app. Once a level ends, IsEnd blocks both buttons and time stays
 * frozen until a scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameController : UnitySingleton<GameController>
{
    public Button ReStart_Btn, Stop_Btn;
    public Text ReCount_text, CheckPoint_Text;
    public Sprite[] Stop_Sprites;
    public MainCamera_script mainCamera_Script;
    public AudioSource BGM_obj;
    public bool IsStartBtn;
    public GameObject CountNullUi, ReCTimer;

    /// <summary>
    /// RevInt is the refill period in seconds (5 × 60 = 300). ReMax is the highest count a refill
    /// can reach, and it is below the 12 that a new save starts with, so a count above 5 is never
    /// refilled.
    /// </summary>
    public const int RevInt = 60 * 5, ReMax = 5;//每5分钟改变
    private bool IsEnd;
    private AudioSource BtnClick;
    private GameOverUi gameOver;
    /// <summary>
    /// Static, so it survives scene reloads: only the first GameController of a run creates the
    /// ReCTimer object and keeps it across loads.
    /// </summary>
    private static bool IsRetain = true;
    public bool IsReCount = true;

    private bool IsPlayBGM;
    private int restartCount;

    void Awake()
    {
        BtnClick = gameObject.GetComponent<AudioSource>();
        if (!mainCamera_Script.IsStartScene)
        {
            gameOver = GameObject.Find("MainCanvas/GameOverUi").GetComponent<GameOverUi>();
            IsEnd = false;

            oilBombExp = Resources.Load<GameObject>("bgProp/OilBombExp");

            // Retries are spent only in normal play: a non-empty "DIY" value or a "max" of 101
            // skips this block.
            if (PlayerPrefs.GetString("DIY") == "" && PlayerPrefs.GetInt("max") != 101)
            {
                if (!PlayerPrefs.HasKey("ReCount"))
                {
                    PlayerPrefs.SetInt("ReCount", 12);
                    PlayerPrefs.SetInt("MaxReCount", 12);
                }

                // With nothing left, the out-of-retries panel is shown and time is frozen. The
                // next check then fails, so this code never takes the count below zero.
                if (PlayerPrefs.GetInt("ReCount") <= 0)
                {
                    CountNullUi.SetActive(true);
                    Time.timeScale = 0;
                }

                // Each load costs one retry, so 12 becomes 11. A countdown starts only when the
                // new count is under ReMax and none is running, with its deadline RevInt seconds
                // past the current real time since startup.
                if (PlayerPrefs.GetInt("ReCount") - 1 >= 0)
                {
                    PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") - 1);
                    ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();

                    if (!ReCTimer_script.IsStartRevert && PlayerPrefs.GetInt("ReCount") < ReMax)
                    {
                        ReCTimer_script.ReCTimer = Time.realtimeSinceStartup + RevInt;
                        ReCTimer_script.IsStartRevert = true;
                    }
                }
            }
        }

        // A "Bgm" value of 1 means music is muted. Otherwise Range(0, 2) returns 0 or 1, so each
        // of the two clips has even odds.
        if (PlayerPrefs.GetInt("Bgm") != 1)
        {
            if (UnityEngine.Random.Range(0, 2) > 0)
                BGM_obj.clip = AudioClips.Bgmspeed;
            else
                BGM_obj.clip = AudioClips.Bgm;
            BGM_obj.Play();
        }

        // This runs after the spend above, so in DIY play, or when "max" is 1, the count goes back
        // to 12 on every load.
        if (PlayerPrefs.GetString("DIY") != "" || PlayerPrefs.GetInt("max") == 1)
        {
            PlayerPrefs.SetInt("ReCount", 12);
            PlayerPrefs.SetInt("MaxReCount", 12);
        }

        // Instantiate adds "(Clone)" to the copy's name, so this lookup finds the object made on
        // an earlier load. An AdsController is attached only when no such object is found.
        GameObject dontDestroyObj = GameObject.Find("DontDestroyObj(Clone)");
        if (dontDestroyObj == null)
        {
            dontDestroyObj = Instantiate(new GameObject("DontDestroyObj"));
            if (dontDestroyObj.GetComponent<AdsController>() == null)
            {
                dontDestroyObj.AddComponent<AdsController>();
            }
        }
    }

    void Start()
    {
        if (ReStart_Btn != null)
        {
            GameTool.GetTheChildComponent<Text>(ReStart_Btn.gameObject, "Text").text = Languages.Instance.Restart;
        }

        if (!mainCamera_Script.IsStartScene)
        {
            gameOver.gameObject.SetActive(false);

            if (CheckPoint_Text != null)
            {
                CheckPoint_Text.text = Languages.Instance.LevelLeft + PlayerPrefs.GetInt("Next", 0).ToString() + Languages.Instance.LevelRight;

                // Does nothing once the level has ended. A count of -1 reloads without any check.
                // A count of 0 ends the level with no delay and shows the out-of-retries panel.
                // Any other count reloads, and the new scene's Awake spends the retry.
                ReStart_Btn.onClick.AddListener(
                    delegate ()
                    {
                        if (!IsEnd)
                        {
                            if (PlayerPrefs.GetInt("Music") != 1)
                                BtnClick.Play();
                            if (PlayerPrefs.GetInt("ReCount") == -1)
                            {
                                AddRestartCount();
                                // timeScale is global and keeps its value across scene loads, so
                                // it is reset before reloading.
                                Time.timeScale = 1;
                                SceneManager.LoadScene("Scenes/SampleScene");
                            }
                            else if (PlayerPrefs.GetInt("ReCount") == 0)
                            {
                                ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();
                                IsReCount = false;
                                IsEnd = true;
                                GameOver(0);
                                CountNullUi.SetActive(true);
                            }
                            else
                            {
                                AddRestartCount();
                                Time.timeScale = 1;
                                SceneManager.LoadScene("Scenes/SampleScene");
                            }

                        }
                    }
                );

                // Pausing is keyed on Time.timeScale being 0. Pausing shows the GameOverUi panel
                // as a menu with sprite 1. Resuming hides it, restores sprite 0 and restarts the
                // music from the start with a newly drawn clip, instead of unpausing it.
                Stop_Btn.onClick.AddListener(
                    delegate ()
                    {
                        if (!IsEnd)
                        {
                            if (Time.timeScale != 0)
                            {
                                if (PlayerPrefs.GetInt("Music") != 1)
                                {
                                    BtnClick.Play();
                                }

                                if (PlayerPrefs.GetInt("Bgm") != 1)
                                    BGM_obj.Pause();

                                Stop_Btn.image.sprite = Stop_Sprites[1];
                                Time.timeScale = 0;
                                gameOver.gameObject.SetActive(true);


                            }
                            else
                            {
                                if (PlayerPrefs.GetInt("Music") != 1)
                                {
                                    BtnClick.Play();
                                }

                                if (PlayerPrefs.GetInt("Bgm") != 1)
                                {
                                    if (UnityEngine.Random.Range(0, 2) > 0)
                                        BGM_obj.clip = AudioClips.Bgmspeed;
                                    else
                                        BGM_obj.clip = AudioClips.Bgm;
                                    BGM_obj.Play();
                                }

                                Stop_Btn.image.sprite = Stop_Sprites[0];
                                Time.timeScale = 1;
                                gameOver.gameObject.SetActive(false);
                            }
                        }
                    }
                );
            }
        }

        if (IsRetain)
        {
            // DontDestroyOnLoad keeps the copy alive, so its countdown carries on between levels.
            DontDestroyOnLoad(Instantiate(ReCTimer));
            IsRetain = false;
        }

        if (!mainCamera_Script.IsStartScene)
        {
            if (PlayerPrefs.GetInt("ReCount") != -1)
            {
                ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();
            }
        }
    }

    /// <summary>
    /// Restores a countdown after the app was away. This runs only when the count is below ReMax,
    /// no countdown is running and a leave time is stored.
    /// </summary>
    void Update()
    {
        if (PlayerPrefs.GetInt("ReCount") < ReMax && !ReCTimer_script.IsStartRevert)
        {
            if (PlayerPrefs.GetString("LastTime") != "")
            {
                long last = long.Parse(PlayerPrefs.GetString("LastTime"));
                // Gives the whole seconds since the stored leave time. UTC ticks are shifted by a
                // fixed offset and divided by 10,000,000 ticks per second, the same scale that
                // OnApplicationFocus stores.
                long between = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L - last;

                // If less than a full period has passed and a non-zero remainder was saved, the
                // remainder is reduced by the time away: 200 s saved and 50 s away gives 150. If
                // this reaches zero, one retry is added, capped at ReMax, and a new period starts.
                if (between < RevInt && ((long)PlayerPrefs.GetFloat("LastTimer")) != 0)
                {
                    ReCTimer_script.ReCTimer = PlayerPrefs.GetFloat("LastTimer") - between;
                    if (ReCTimer_script.ReCTimer <= 0)
                    {
                        if (PlayerPrefs.GetInt("ReCount") + 1 <= ReMax)
                            PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") + 1);
                        ReCTimer_script.ReCTimer = Time.realtimeSinceStartup + RevInt;
                    }
                }
                else
                {
                    ReCTimer_script.ReCTimer = Time.realtimeSinceStartup + RevInt;
                }

                
                // Setting this flag stops the block from running again on the next frame.
                ReCTimer_script.IsStartRevert = true;
            }
        }
    }

    void FixedUpdate()
    {
        // Timer grows by the fixed step. Once it passes waitTime (0.5 s), GetNpcMove is polled on
        // every step, and onNPCMove stays true until nothing moves.
        if (onNPCMove)
        {
            Timer += Time.deltaTime;
            if (Timer > waitTime)
            {
                onNPCMove = GetNpcMove();
            }
        }

        // FixedUpdate runs many times during the 2.16 s delay, so IsPlayBGM lets only one PlayBGM
        // call be queued while the source is stopped.
        if (PlayerPrefs.GetInt("Bgm") != 1)
        {
            if (!BGM_obj.isPlaying)
            {
                if (!IsPlayBGM)
                {
                    IsPlayBGM = true;
                    Invoke("PlayBGM", 2.16f);
                }
            }
        }
    }

    /// <summary>
    /// Starts the coroutine by name with the delay as its argument. The restart handler passes 0,
    /// and the default is 1 s.
    /// </summary>
    public void GameOver(float time = 1)
    {
        StartCoroutine("Over", time);
    }

    public void Pass()
    {
        StartCoroutine("PassLevel");
    }

    /// <summary>
    /// The restart is counted before the wait. After the delay, both HUD buttons take the panel's
    /// colour, time is frozen and IsEnd blocks the handlers, and then the lose panel is shown.
    /// </summary>
    IEnumerator Over(float time)
    {
        AddRestartCount();
        yield return new WaitForSeconds(time);
        Stop_Btn.image.color = ReStart_Btn.image.color = gameOver.GetComponent<Image>().color;
        Time.timeScale = 0;
        IsEnd = true;
        gameOver.GameOver();
    }

    /// <summary>
    /// Same ending as Over after a fixed 1.5 s, but without a restart count, and it shows the pass
    /// panel.
    /// </summary>
    IEnumerator PassLevel()
    {
        yield return new WaitForSeconds(1.5f);
        Stop_Btn.image.color = ReStart_Btn.image.color = gameOver.GetComponent<Image>().color;
        Time.timeScale = 0;
        IsEnd = true;
        gameOver.Pass();
    }

    #region 微计时器，NPC接收时间触发
    private float waitTime = 0.5f;
    private bool onNPCMove = false;
    public bool OnNPCMove
    {
        get { return onNPCMove; }
        set { onNPCMove = value; }
    }
    private float timer;
    public float Timer
    {
        get { return timer; }
        set { timer = value; }
    }

    /// <summary>
    /// Returns true as soon as the player, an enemy, a pig or a captin reports left, right or down
    /// movement, or OnMove, while not InFrozen. Frozen actors never count. With the player idle and
    /// all three lists empty, it returns false.
    /// </summary>
    public bool GetNpcMove() {
        if (UnitySingleton<MainCamera_script>.instance.Player.GetLeft()
                || UnitySingleton<MainCamera_script>.instance.Player.GetRight()
                || UnitySingleton<MainCamera_script>.instance.Player.GetDown() || UnitySingleton<MainCamera_script>.instance.Player.OnMove)
        {
            if (!UnitySingleton<MainCamera_script>.instance.Player.InFrozen) return true;
        }

        for (int i = 0; i < UnitySingleton<MainCamera_script>.instance.enemyList.Count; i++)
        {
            if (UnitySingleton<MainCamera_script>.instance.enemyList[i].GetLeft()
                    || UnitySingleton<MainCamera_script>.instance.enemyList[i].GetRight()
                    || UnitySingleton<MainCamera_script>.instance.enemyList[i].GetDown() || UnitySingleton<MainCamera_script>.instance.enemyList[i].OnMove)
            {
                if (!UnitySingleton<MainCamera_script>.instance.enemyList[i].InFrozen) return true;
            }
        }

        for (int i = 0; i < UnitySingleton<MainCamera_script>.instance.pigList.Count; i++)
        {
            if (UnitySingleton<MainCamera_script>.instance.pigList[i].GetLeft()
                    || UnitySingleton<MainCamera_script>.instance.pigList[i].GetRight()
                    || UnitySingleton<MainCamera_script>.instance.pigList[i].GetDown() || UnitySingleton<MainCamera_script>.instance.pigList[i].OnMove)
            {
                if (!UnitySingleton<MainCamera_script>.instance.pigList[i].InFrozen) return true;
            }
        }

        for (int i = 0; i < UnitySingleton<MainCamera_script>.instance.captinList.Count; i++)
        {
            if (UnitySingleton<MainCamera_script>.instance.captinList[i].GetLeft()
                    || UnitySingleton<MainCamera_script>.instance.captinList[i].GetRight()
                    || UnitySingleton<MainCamera_script>.instance.captinList[i].GetDown() || UnitySingleton<MainCamera_script>.instance.captinList[i].OnMove)
            {
                if (!UnitySingleton<MainCamera_script>.instance.captinList[i].InFrozen) return true;
            }
        }

        return false;
    }

    #endregion

    #region 产生核弹爆炸效果

    /// <summary>
    /// Loaded in Awake only outside the start scene, so there it stays null unless it is set
    /// through the property.
    /// </summary>
    private GameObject oilBombExp;
    public GameObject OilBombExp
    {
        get { return oilBombExp; }
        set { oilBombExp = value; }
    }

    #endregion

    /// <summary>
    /// Invoke runs on scaled time, so a queued call waits while the game is paused. Clearing
    /// IsPlayBGM lets FixedUpdate queue the next clip when this one ends.
    /// </summary>
    void PlayBGM()
    {
        IsPlayBGM = false;
        if (UnityEngine.Random.Range(0, 2) > 0)
            BGM_obj.clip = AudioClips.Bgmspeed;
        else
            BGM_obj.clip = AudioClips.Bgm;
        BGM_obj.Play();
    }

    /// <summary>
    /// Losing focus stores the leave time and the seconds left on the countdown, but only when no
    /// leave time is stored yet. The earliest leave is kept until a refill clears it.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (PlayerPrefs.GetString("LastTime") != "")
            {
                long last = long.Parse(PlayerPrefs.GetString("LastTime"));
                long between = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L - last;

                // For less than a full period away, the seconds left at leaving are reduced by the
                // time away: 200 s left and 50 s away gives a deadline 150 s from now. A deadline
                // already passed adds one retry, capped at ReMax, and a new period starts.
                if (between < RevInt)
                {
                    ReCTimer_script.ReCTimer = Time.realtimeSinceStartup + PlayerPrefs.GetFloat("LastTimer") - between;
                    if (ReCTimer_script.ReCTimer <= Time.realtimeSinceStartup)
                    {
                        if (PlayerPrefs.GetInt("ReCount") + 1 <= ReMax)
                        {
                            PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") + 1);
                            if (GameObject.Find("ReCount_text") != null)
                            {
                                ReCount_text = GameObject.Find("ReCount_text").GetComponent<Text>();
                                ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();
                            }
                            PlayerPrefs.SetString("LastTime", "");
                        }
                        ReCTimer_script.ReCTimer = Time.realtimeSinceStartup + RevInt;
                    }
                    ReCTimer_script.IsStartRevert = true;
                }
                else
                {
                    // A longer absence is capped at RevInt × ReMax (1500 s), and each full 300 s
                    // adds one retry up to ReMax. For example, 700 s away adds two retries and
                    // drops the remaining 100 s. The label is found by name and is updated only if
                    // it exists.
                    between = between > RevInt * ReMax ? RevInt * ReMax : between;
                    while (between >= RevInt)
                    {
                        between -= RevInt;
                        if (PlayerPrefs.GetInt("ReCount") + 1 <= ReMax)
                        {
                            PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") + 1);
                            if (GameObject.Find("ReCount_text") != null)
                            {
                                ReCount_text = GameObject.Find("ReCount_text").GetComponent<Text>();
                                ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();
                            }
                            PlayerPrefs.SetString("LastTime", "");
                        }
                    }

                    // At ReMax the leave time is cleared and no countdown runs. Below ReMax a full
                    // new period starts.
                    if (PlayerPrefs.GetInt("ReCount") >= ReMax)
                    {
                        PlayerPrefs.SetString("LastTime", "");
                    }
                    else
                    {
                        ReCTimer_script.ReCTimer = Time.realtimeSinceStartup + RevInt;
                        ReCTimer_script.IsStartRevert = true;
                    }
                }

            }
        }
        else
        {
            if (PlayerPrefs.GetString("LastTime") == "")
            {
                PlayerPrefs.SetString("LastTime", ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L).ToString());
                PlayerPrefs.SetFloat("LastTimer", ReCTimer_script.ReCTimer - Time.realtimeSinceStartup);
            }
        }
    }

    /// <summary>
    /// Keeps a running restart total in "RestartCount", starting at 1 when the key is missing.
    /// </summary>
    private void AddRestartCount()
    {
        if (addRestartCount)
        {
            if (!PlayerPrefs.HasKey("RestartCount"))
            {
                PlayerPrefs.SetInt("RestartCount", 1);
            }
            else
            {
                int count = PlayerPrefs.GetInt("RestartCount");
                ++count;
                PlayerPrefs.SetInt("RestartCount", count);
            }
        }
    }

    private bool addRestartCount = true;
}
