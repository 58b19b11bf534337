/*
 * Runs the screen shown once every level is cleared. It plays the box and win sounds unless Music
 * is 1 and fills the labels from the Languages singleton. It also shows the saved restart count
 * once and marks Clear, so OnVideoComplete stops raising max. The button goes back to StartScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ClearUI_script : MonoBehaviour
{
    private Text passText1;
    private Text passText2;

    public AudioSource BtnClick;
    public AudioSource LoadWin;
    public AudioSource OpenBox;

    private GameObject restartCount;
    private Text restartCountText;
    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            OpenBox.Play();
        }
        // These lookups must run before Count is deactivated, because GameObject.Find does not see
        // inactive objects.
        passText1 = GameObject.Find("Text1").GetComponent<Text>();
        passText2 = GameObject.Find("Text2").GetComponent<Text>();
        restartCount = GameObject.Find("Count");
        restartCountText = restartCount.transform.Find("RestartCountText").GetComponent<Text>();
        restartCount.SetActive(false);
    }
    // Start is called before the first frame update
    private void Start()
    {
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            LoadWin.Play();
        }

        PlayerPrefs.SetInt("Clear", 1);
        GameTool.GetTheChildComponent<Text>(gameObject, "Text").text = UnitySingleton<Languages>.Instance.BackMenu;

        passText1.text = UnitySingleton<Languages>.Instance.AllPass;
        passText2.text = UnitySingleton<Languages>.Instance.AllPass;
        
        if (PlayerPrefs.HasKey("RestartCount"))
        {
            if (PlayerPrefs.GetInt("RestartCount") != 0)
            {
                restartCount.SetActive(true);
                restartCountText.text = "X" + PlayerPrefs.GetInt("RestartCount");
                // Deleting the key after showing it means the count appears only on the first
                // visit to this screen.
                PlayerPrefs.DeleteKey("RestartCount");
            }
        }


    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    public void btnClick()
    {
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            BtnClick.Play();
        }
        PlayerPrefs.SetInt("Clear", 1);

        SceneManager.LoadScene("Scenes/StartScene");
    }
}
