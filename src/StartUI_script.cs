/*
 * Drives the start menu. Awake reads the "Music", "Bgm" and "IsEnglish" preferences to set the
 * toggle sprites, start the background music and label the language button. Start wires a click
 * handler to each button and fills the labels from Languages.Instance. It also hides the
 * reset-confirm panel. Choosing a language or confirming a reset reloads the start scene, so that
 * Awake and Start run again with the new preferences.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartUI_script : MonoBehaviour
{
    /// <summary>
    /// By index: 0 start, 1 open level list, 2 close level list, 3 quit, 4 sound-effect toggle, 5
    /// music toggle, 6 language toggle.
    /// </summary>
    public Button[] Buttones;
    /// <summary>
    /// By index: 0 effects on, 1 effects off, 2 music on, 3 music off.
    /// </summary>
    public Sprite[] Music_btnImage;
    public AudioSource BGM;
    public GameObject SelectList_obj;

    AudioSource BtnClick;

    Button ClearAllBtnEnter;
    GameObject ClearAllTips;

    private void Awake()
    {
        // Resets the time scale because the timer sets it to 0 at game over, and that value
        // carries over into a newly loaded scene.
        Time.timeScale = 1;

        BtnClick = gameObject.GetComponent<AudioSource>();

        if (PlayerPrefs.GetInt("Music") != 1)
            Buttones[4].image.sprite = Music_btnImage[0];
        else
            Buttones[4].image.sprite = Music_btnImage[1];

        if (PlayerPrefs.GetInt("Bgm") != 1)
        {
            // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1 and
            // each clip has an even chance.
            if (Random.Range(0, 2) > 0)
                BGM.clip = AudioClips.Bgmspeed;
            else BGM.clip = AudioClips.Bgm;
            BGM.Play();
            Buttones[5].image.sprite = Music_btnImage[2];
        }
        else
            Buttones[5].image.sprite = Music_btnImage[3];

        // The label names the other language: it shows "EN" while Chinese (0 or a missing key) is
        // selected.
        if (PlayerPrefs.GetInt("IsEnglish") == 0)
            GameTool.GetTheChildComponent<Text>(Buttones[6].gameObject, "Text").text = "EN";
        else
            GameTool.GetTheChildComponent<Text>(Buttones[6].gameObject, "Text").text = "中";

        // GameObject.Find sees only active objects, so the tips panel must start active in the
        // scene; Start hides it once its texts are set.
        ClearAllTips = GameObject.Find("ClearAllTips");
        ClearAllBtnEnter = GameObject.Find("ClearAllTips/ClearEnter").GetComponent<Button>();
    }
    // Start is called before the first frame update
    void Start()
    {
        Buttones[0].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("Music") != 1)
                BtnClick.Play();
            SceneManager.LoadScene("Scenes/SampleScene");
        });

        Buttones[1].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("Music") != 1)
                BtnClick.Play();

            // Scale and position are reset each time the list opens, so the list shows at full
            // size and centred before the levels are rebuilt.
            SelectList_obj.transform.localScale = new Vector3(1, 1, 0);
            SelectList_obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            GameTool.FindTheChild(SelectList_obj, "Content").GetComponent<ChooseALevel_script>().InitLevel();
            SelectList_obj.SetActive(true);
        });
        Buttones[2].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("Music") != 1)
                BtnClick.Play();
            SelectList_obj.SetActive(false);
        });

        Buttones[3].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("Music") != 1)
                BtnClick.Play();

            Application.Quit();
        });

        // Muting plays no click. Unmuting stores 0 before playing the click, so the click sounds.
        Buttones[4].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("Music") != 1)
            {
                PlayerPrefs.SetInt("Music", 1);
                Buttones[4].image.sprite = Music_btnImage[1];
                GameController.Instance.IsStartBtn = true;
            }
            else
            {
                PlayerPrefs.SetInt("Music", 0);
                Buttones[4].image.sprite = Music_btnImage[0];
                BtnClick.Play();
                GameController.Instance.IsStartBtn = false;
            }
        });

        Buttones[5].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("Bgm") != 1)
            {
                PlayerPrefs.SetInt("Bgm", 1);
                Buttones[5].image.sprite = Music_btnImage[3];

                // The click obeys the separate "Music" preference even while the background music
                // is being toggled.
                if (PlayerPrefs.GetInt("Music") != 1)
                    BtnClick.Play();
                BGM.Stop();
                GameController.Instance.IsStartBtn = true;
            }
            else
            {
                PlayerPrefs.SetInt("Bgm", 0);
                Buttones[5].image.sprite = Music_btnImage[2];
                if (PlayerPrefs.GetInt("Music") != 1)
                    BtnClick.Play();
                if (Random.Range(0, 2) > 0)
                    BGM.clip = AudioClips.Bgmspeed;
                else BGM.clip = AudioClips.Bgm;
                BGM.Play();
                GameController.Instance.IsStartBtn = false;
            }
        });

        // The new language is saved and the scene reloaded, because the labels below are read from
        // Languages only once, in Start.
        Buttones[6].onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("IsEnglish") == 0)
            {
                PlayerPrefs.SetInt("IsEnglish", 1);
                Languages.Instance.language = Language.English;
                GameTool.GetTheChildComponent<Text>(Buttones[6].gameObject, "Text").text = "中";
            }
            else
            {
                PlayerPrefs.SetInt("IsEnglish", 0);
                Languages.Instance.language = Language.Chinese;
                GameTool.GetTheChildComponent<Text>(Buttones[6].gameObject, "Text").text = "EN";
            }
            SceneManager.LoadScene("Scenes/StartScene");
        });

        // The Languages strings are read after the language is set, so they match the stored
        // preference.
        GameTool.GetTheChildComponent<Text>(Buttones[0].gameObject, "Text").text = Languages.Instance.Start;
        GameTool.GetTheChildComponent<Text>(Buttones[1].gameObject, "Text").text = Languages.Instance.SelectLevel;
        GameTool.GetTheChildComponent<Text>(Buttones[2].gameObject, "Text").text = Languages.Instance.BackMenu;
        GameTool.GetTheChildComponent<Text>(Buttones[3].gameObject, "Text").text = Languages.Instance.Quit;

        GameObject.Find("ClearAll_btn").transform.GetChild(0).GetComponent<Text>().text = Languages.Instance.ReChallenge;
        GameObject.Find("ClearAllTipsText").GetComponent<Text>().text = Languages.Instance.ClearAllTips;
        ClearAllBtnEnter.transform.GetChild(0).GetComponent<Text>().text = Languages.Instance.Enter;
        GameObject.Find("ClearCancel").transform.GetChild(0).GetComponent<Text>().text = Languages.Instance.Cancel;

        ClearAllTips.SetActive(false);

        ClearAllBtnEnter.onClick.AddListener(() =>
        {
            // Progress and both audio preferences are cleared, but "IsEnglish" is kept, so the
            // language survives a reset.
            PlayerPrefs.DeleteKey("RestartCount");
            PlayerPrefs.DeleteKey("Next");
            PlayerPrefs.DeleteKey("max");
            PlayerPrefs.DeleteKey("Clear");
            PlayerPrefs.DeleteKey("Music");
            PlayerPrefs.DeleteKey("Bgm");
            PlayerPrefs.DeleteKey("DIY");
            PlayerPrefs.DeleteKey("ReCount");
            ClearAllTips.SetActive(false);
            SceneManager.LoadScene("Scenes/StartScene");
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void FixedUpdate()
    {

    }
}
