/*
 * Drives a candle prop's animator from trigger contacts: Water turns on Dark, Fire turns on IsFFF,
 * and a Bomb-tagged object turns on IsFFF only when it is named ExpDis. Decade removes the
 * candle's GameObject.
 */
using UnityEngine;

public class bgPropCandel : MonoBehaviour
{
    private Animator ThisAnima;

    /// <summary>
    /// Set on the first Water contact so Dark is switched on once, however many water objects enter
    /// later.
    /// </summary>
    private bool InWater;

    private void Awake()
    {
        ThisAnima = gameObject.GetComponent<Animator>();
        InWater = false;
    }

    // Start is called before the first frame update
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
       
    }
    //当出发的时候
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Water":
                if (!InWater)
                {
                    ThisAnima.SetBool("Dark", true);
                    InWater = true;
                }
                break;
            case "Fire":
                ThisAnima.SetBool("IsFFF", true);
                break;
            case "Bomb":
                if (collision.gameObject.name == "ExpDis")
                {
                    ThisAnima.SetBool("IsFFF", true);
                }
                break;
        }
    }

    // Destroy
    public void Decade()
    {
        Destroy(gameObject);
    }
}
