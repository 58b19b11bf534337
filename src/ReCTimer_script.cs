/*
 * Refills the saved ReCount by one each time the real-time deadline in ReCTimer passes, until it
 * reaches GameController.ReMax. It shows the new count on an object named ReCount_text when one
 * exists. The fields are static, so setting IsStartRevert and ReCTimer from anywhere drives every
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReCTimer_script : MonoBehaviour {

    public static float ReCTimer;
    public static bool IsStartRevert;

    private Text ReCount_text;

    void Awake () {
    
    }
    
    void Start () {
    
    }
    
    void Update () {
        if (IsStartRevert) {
            // ReCTimer 0 means no deadline. realtimeSinceStartup keeps running while timeScale is
            // 0, so refills continue during a pause.
            if (ReCTimer != 0)
                if (Time.realtimeSinceStartup >= ReCTimer) {
                    if (PlayerPrefs.GetInt("ReCount") + 1 <= GameController.ReMax) {
                        PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") + 1);
                        // At the cap the timer stops; below it, the next deadline is set RevInt
                        // seconds later.
                        if (PlayerPrefs.GetInt("ReCount") == GameController.ReMax) {
                            ReCTimer = 0;
                            IsStartRevert = false;
                        } else {
                            ReCTimer = Time.realtimeSinceStartup + GameController.RevInt;
                        }
                        if(GameObject.Find("ReCount_text") != null) {
                            ReCount_text = GameObject.Find("ReCount_text").GetComponent<Text>();
                            ReCount_text.text = PlayerPrefs.GetInt("ReCount").ToString();
                        }
                    } else {
                        ReCTimer = 0;
                        IsStartRevert = false;
                    }
                }
        }
    }
}
