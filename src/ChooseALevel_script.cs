/*
 * Builds the level select grid, one button per Json/Checkpoint_N text asset found counting up from
 * 1, and starts the chosen level. PlayerPrefs holds Next, the current level, and max, the highest
 * level unlocked. Buttons past max get the btnSprites image and the current one is tinted. A click
 * reads the level number back out of the button name and loads SampleScene only if that level is
 * unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChooseALevel_script : MonoBehaviour
{
    public GameObject Button_obj;
    public GameObject SelectList_obj;
    public Sprite btnSprites;


    public AudioSource BtnClick;

    private void Awake()
    {
        BtnClick = gameObject.GetComponent<AudioSource>();
        InitLevel();
    }
    // Start is called before the first frame update
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }


    public void btnClick(GameObject btn)
    {
        // A Music value of 1 means sound is off; every other value, including unset, plays the
        // click.
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            BtnClick.Play();
        }
        string[] nameId = btn.name.Split('_');
        // An unset max reads 0, so it is seeded from Next to let a fresh save open its current
        // level.
        if(PlayerPrefs.GetInt("max") == 0)
        {
            PlayerPrefs.SetInt("max", PlayerPrefs.GetInt("Next", 0));
        }
        // The name has the form btn_N from InitLevel, so btn_7 parses to 7.
        if(int.Parse(nameId[1]) <= PlayerPrefs.GetInt("max", 0))
        {
            PlayerPrefs.SetInt("Next", int.Parse(nameId[1]));
            Time.timeScale = 1;
            SceneManager.LoadScene("Scenes/SampleScene");
        }
    }

    public void InitLevel()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // this loop and each index is valid.
            Destroy(transform.GetChild(i).gameObject);
        }
        TextAsset ts;
        int levelid = 1;
        ts = Resources.Load<TextAsset>("Json/Checkpoint_" + levelid);
        while (ts != null)
        {
            // Levels must be numbered without gaps: with Checkpoint_1 to Checkpoint_12 present, 12
            // buttons are built and the loop stops at 13.
            ts = Resources.Load<TextAsset>("Json/Checkpoint_" + levelid);
            if (ts != null)
            {
                GameObject newbtn = Instantiate(Button_obj);
                newbtn.name = "btn_" + levelid;
                newbtn.transform.GetChild(0).GetComponent<Text>().text = (levelid).ToString();

                newbtn.transform.parent = transform;
                newbtn.transform.localScale = new Vector3(1, 1, 0);
                // newbtn is declared inside the loop, so each listener captures its own button.
                newbtn.GetComponent<Button>().onClick.AddListener(() => { btnClick(newbtn); });

                if (PlayerPrefs.GetInt("Next") == levelid)
                {
                    // The current level also gets the btnSprites image when it is the highest
                    // unlocked one.
                    if (PlayerPrefs.GetInt("max") <= PlayerPrefs.GetInt("Next"))
                    {
                        newbtn.GetComponent<Image>().sprite = btnSprites;
                    }
                    newbtn.GetComponent<Image>().color = new Color(255f / 255f, 0.78f, 0f, 255f / 255f);
                }
                else if (PlayerPrefs.GetInt("max") < levelid)
                {
                    newbtn.GetComponent<Image>().sprite = btnSprites;
                }
                levelid++;
            }
            else
            {
                SelectList_obj.SetActive(false);
            }
        }


    }
}
