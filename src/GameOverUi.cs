/*
 * Shows the end-of-level panel, which GameController's pause button also uses as a pause menu, and
 * handles its restart, next level, menu and sound switches. Awake picks the switch sprites from
 * the saved "Music" and "Bgm" values, where 1 means muted. Start localizes the labels and wires
 * the buttons. GameController calls GameOver or Pass after freezing time, and each shows the
 * matching result and layout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverUi : UnitySingleton<GameOverUi>
{
    public Text successTxt, failedTxt;
    public Text ReCount_text;
    public Button restartBtn, NextBtn, Home_btn, Music_btn, Bgm_btn;
    public Sprite[] Music_btnImage;
    public Transform[] btnPos;

    public AudioSource ThisSource;
    public AudioSource BtnClick;
    public GameObject CountNullUi;
    private AudioSource Bgm;

    void Awake()
    {
        // Found by object name, so the scene must contain an object named BGM_obj.
        Bgm = GameObject.Find("BGM_obj").GetComponent<AudioSource>();

        // Music_btnImage holds sound on and off at 0 and 1, and music on and off at 2 and 3.
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            Music_btn.image.sprite = Music_btnImage[0];
        }
        else
        {
            Music_btn.image.sprite = Music_btnImage[1];
        }

        if (PlayerPrefs.GetInt("Bgm") != 1)
        {
            Bgm_btn.image.sprite = Music_btnImage[2];
        }
        else
        {
            Bgm_btn.image.sprite = Music_btnImage[3];
        }
    }

    void Start()
    {
        // Works like GameController's restart handler but without the IsEnd check or the restart
        // count. A count of -1 reloads at once, 0 shows the lose layout and the out-of-retries
        // panel, and any other count reloads so that the new scene's Awake spends a retry.
        restartBtn.onClick.AddListener(
            delegate ()
            {
                if (PlayerPrefs.GetInt("Music") != 1)
                {
                    BtnClick.Play();
                }

                if (PlayerPrefs.GetInt("ReCount") == -1)
                {
                    Time.timeScale = 1;
                    SceneManager.LoadScene("Scenes/SampleScene");
                }
                else if (PlayerPrefs.GetInt("ReCount") == 0)
                {
                    ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();
                    GameOver();
                    CountNullUi.SetActive(true);
                }
                else
                {
                    Time.timeScale = 1;
                    SceneManager.LoadScene("Scenes/SampleScene");
                }
            }
        );

        GameTool.GetTheChildComponent<Text>(restartBtn.gameObject, "Text").text = Languages.Instance.GGRestart;
        GameTool.GetTheChildComponent<Text>(Home_btn.gameObject, "Text").text = Languages.Instance.BackMenu;
        GameTool.GetTheChildComponent<Text>(successTxt.gameObject, "Text").text = Languages.Instance.Pass;
        GameTool.GetTheChildComponent<Text>(failedTxt.gameObject, "Text").text = Languages.Instance.Failed;
        GameTool.GetTheChildComponent<Text>(NextBtn.gameObject, "Text").text = Languages.Instance.Next;

        // Each result label gets the localized text both on itself and on its child named Text.
        successTxt.text = Languages.Instance.Pass;
        failedTxt.text = Languages.Instance.Failed;

        NextBtn.onClick.AddListener(
            delegate ()
            {
                if (PlayerPrefs.GetInt("Music") != 1)
                {
                    BtnClick.Play();
                }

                // Moves to the next level and, unless "Clear" is 1, raises "max" to match: Next 4
                // with max 4 becomes 5 and 5.
                PlayerPrefs.SetInt("Next", PlayerPrefs.GetInt("Next", 0) + 1);
                if (PlayerPrefs.GetInt("Clear") != 1 && PlayerPrefs.GetInt("Next") >= PlayerPrefs.GetInt("max"))
                {
                    PlayerPrefs.SetInt("max", PlayerPrefs.GetInt("Next", 0));
                }

                // Under the same conditions in which GameController.Awake spends a retry on load,
                // one is added here, so going to the next level costs nothing.
                if (PlayerPrefs.GetString("DIY") == "" && PlayerPrefs.GetInt("max") != 101)
                {//先判断出现最终章结束
                    PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") + 1);
                }

                Time.timeScale = 1;
                SceneManager.LoadScene("Scenes/SampleScene");
            }
        );

        Home_btn.onClick.AddListener(
            delegate ()
            {
                if (PlayerPrefs.GetInt("Music") != 1)
                {
                    BtnClick.Play();
                }

                SceneManager.LoadScene("Scenes/StartScene");
            }
        );
        // Muting sets "Music" to 1 and plays no click. Unmuting clears it first, so the click is
        // heard. Both paths also set GameController's IsStartBtn.
        Music_btn.onClick.AddListener(
            delegate ()
            {
                if (PlayerPrefs.GetInt("Music") != 1)
                {
                    PlayerPrefs.SetInt("Music", 1);
                    Music_btn.image.sprite = Music_btnImage[1];
                    GameController.Instance.IsStartBtn = true;
                }
                else
                {
                    PlayerPrefs.SetInt("Music", 0);
                    Music_btn.image.sprite = Music_btnImage[0];
                    BtnClick.Play();
                    GameController.Instance.IsStartBtn = false;
                }
            }
        );

        // Muting stops the music at once. Unmuting only picks a clip, and
        // GameController.FixedUpdate starts the stopped source once fixed steps run again.
        Bgm_btn.onClick.AddListener(
            delegate ()
            {
                if (PlayerPrefs.GetInt("Bgm") != 1)
                {
                    PlayerPrefs.SetInt("Bgm", 1);
                    Bgm_btn.image.sprite = Music_btnImage[3];
                    if (PlayerPrefs.GetInt("Music") != 1)
                        BtnClick.Play();
                    Bgm.Stop();
                    GameController.Instance.IsStartBtn = true;
                }
                else
                {
                    PlayerPrefs.SetInt("Bgm", 0);
                    Bgm_btn.image.sprite = Music_btnImage[2];
                    if (PlayerPrefs.GetInt("Music") != 1)
                        BtnClick.Play();
                    if (UnityEngine.Random.Range(0, 2) > 0)
                        Bgm.clip = AudioClips.Bgmspeed;
                    else
                        Bgm.clip = AudioClips.Bgm;
                    GameController.Instance.IsStartBtn = false;
                }
            }
        );
    }

    void Update()
    {

    }

    /// <summary>
    /// Shows the panel with the lose clip (unless sound is muted) and the failed text, and hides
    /// the next button. It sets offsetMax to zero so the top-right corner sits on its anchors, then
    /// moves restart and home to btnPos[0] and btnPos[1].
    /// </summary>
    public void GameOver()
    {
        gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            ThisSource.clip = AudioClips.YouLose;
            ThisSource.Play();
        }

        failedTxt.gameObject.SetActive(true);
        NextBtn.gameObject.SetActive(false);

        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        restartBtn.transform.position = btnPos[0].position;
        Home_btn.transform.position = btnPos[1].position;
    }

    /// <summary>
    /// Same layout as GameOver, but with the win clip, the success text and the next button shown.
    /// </summary>
    public void Pass()
    {
        gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            ThisSource.clip = AudioClips.YouWin;
            ThisSource.Play();
        }

        successTxt.gameObject.SetActive(true);
        NextBtn.gameObject.SetActive(true);

        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        restartBtn.transform.position = btnPos[0].position;
        Home_btn.transform.position = btnPos[1].position;
    }
}
