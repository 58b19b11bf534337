/*
 * A countdown shown in a UI Text. StartUp sets the time and arms it. FixedUpdate then subtracts
 * the fixed step, turns the text red from 3.25 seconds, and at zero pauses the game and calls
 * GameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer_obj_script : MonoBehaviour
{
    public GameOverUi OverUi_script;
    float ThisTime;
    bool IsAstrict;

    Text ThisText;

    private void Awake()
    {
        IsAstrict = false;
        ThisText = gameObject.GetComponent<Text>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    private void FixedUpdate()
    {
        if (IsAstrict)
        {
            // FixedUpdate does not run while timeScale is 0, so after the pause at zero the
            // countdown stops and GameOver is not called again.
            ThisTime -= Time.fixedDeltaTime;
            ThisText.text = ThisTime.ToString("#0.00");
            if (ThisTime <= 3.25f)
            {
                ThisText.color = new Color(1, 0.3f, 0.3f);
                if (ThisTime <= 0)
                {
                    ThisText.text = "0.00";
                    Time.timeScale = 0;
                    OverUi_script.GameOver();
                }
            }
        }
    }

    public void StartUp(float time)
    {
        ThisTime = time;
        ThisText.text = ThisTime.ToString();
        IsAstrict = true;
    }
}
