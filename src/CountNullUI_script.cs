/*
 * Runs the panel shown when replays run out. It labels its texts and buttons through the Languages
 * singleton, and finds the AdsController on "DontDestroyObj(Clone)". Two buttons show an ad with
 * different JumpLevel settings, and the text returned by ShowAds replaces the message. The wait
 * button resumes or leaves the game depending on the stored replay count, and Update refreshes the
 * count and the countdown each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CountNullUI_script : MonoBehaviour
{
    public Text Text;
    public Button LetMeSee_Btn;
    public Button wait_Btn;
    private AdsController ads;
    public Text TestMin_txt;
    public Button NextLevel_Btn;
    public Text NotPassText;
    #region method

    private void Awake()
    {
        
    }

    void Start()
    {
        Text.text = Languages.Instance.CountNullTxt;
        GameTool.GetTheChildComponent<Text>(LetMeSee_Btn.gameObject, "Text").text = Languages.Instance.LetMeSee;
        GameTool.GetTheChildComponent<Text>(wait_Btn.gameObject, "Text").text = Languages.Instance.Wait;
        GameTool.GetTheChildComponent<Text>(NextLevel_Btn.gameObject, "Text").text = Languages.Instance.JumpLevel;
        NextLevel_Btn.onClick.AddListener(NextLevel);
        // The AdsController must already exist under this exact name; the ads and ad-off branches
        // below both depend on it.
        ads = GameObject.Find("DontDestroyObj(Clone)").GetComponent<AdsController>();
        NotPassText.text = Languages.Instance.CannotPass;
        // With ads off, the watch button is hidden and the message says to wait instead.
        if (!ads.AdsIsOn) {
            LetMeSee_Btn.gameObject.SetActive(false);
            Text.text = Languages.Instance.CloseAdsTips;
        }
        LetMeSee_Btn.onClick.AddListener(() => {
            ads.JumpLevel = false;
            LoadADS();
        });
        wait_Btn.onClick.AddListener(() => {
            // With at least one replay stored, time is restarted before the game scene loads,
            // since the panel may have been shown with timeScale at 0; otherwise control returns
            // to the start scene.
            if (PlayerPrefs.GetInt("ReCount") >= 1) {
                Time.timeScale = 1;
                SceneManager.LoadScene("Scenes/SampleScene");
            } else {
                SceneManager.LoadScene("Scenes/StartScene");
            }
        });
        
    }

    
    void Update()
    {
        if(PlayerPrefs.GetInt("ReCount") >= 1) {
            // The label is only switched to show the count once one replay is available; otherwise
            // it keeps its Start text.
            GameTool.GetTheChildComponent<Text>(wait_Btn.gameObject, "Text").text = Languages.Instance.Wait2 + PlayerPrefs.GetInt("ReCount");
        }
        // "#0" rounds to a whole number, so 29.6 seconds left shows as "30".
        TestMin_txt.text =  Languages.Instance.TestMin(TimeOut().ToString("#0"));

    }

    #endregion

    #region method
    private void LoadADS() 
    {
        Text.text = ads.ShowAds();
    }

    /// <summary>
    /// Returns the seconds until ReCTimer_script.ReCTimer, measured against unscaled real time so a
    /// zero timeScale does not stop it, clamped at 0. For example, ReCTimer 130 at real time 100
    /// gives 30. When ReCount equals GameController.ReMax, it returns 0.
    /// </summary>
    private float TimeOut()
    {
        if (PlayerPrefs.GetInt("ReCount") != GameController.ReMax) {
            float timeLeft = ReCTimer_script.ReCTimer - Time.realtimeSinceStartup;
            if (timeLeft >= 0) {
                return timeLeft;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Same as the watch button except JumpLevel is set to true before the ad is shown.
    /// </summary>
    private void NextLevel()
    {
        ads.JumpLevel = true;
        Text.text = ads.ShowAds();
    }
    #endregion
}
