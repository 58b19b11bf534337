/*
 * Acts as the goal chest: it records the grid cell it lands on and tells the camera singleton, so
 * that paths can target it. Enemy contact opens it and ends the game, and a bomb hides it and ends
 * the game. Player contact opens it when the level has no chest key or the player holds one.
 * Opening plays a sound, fires the Open animation trigger and shows a diamond half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 獲勝公主
/// </summary>
public class PrincessControl : MonoBehaviour
{
    /// <summary>
    /// Stays at (-1, -1) until the chest first touches a floor tile.
    /// </summary>
    private Vector2 pos = new Vector2(-1, -1);

    public Vector2 Pos
    {
        set
        {
            pos = value;
        }

        get
        {
            return pos;
        }
    }

    private GameObject blueDiamond;

    private AudioSource ThisSource;

    private void Awake()
    {
        blueDiamond = transform.Find("BlueDiamond").gameObject;
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.OpenBox;
    }

    // Start is called before the first frame update
    private void Start()
    {
        blueDiamond.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// 被敵人點到會GameOver
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Enemy":

                Open();

                UnitySingleton<GameController>.Instance.GameOver(1);

				break;

            case "Bomb":

                ToDie();

                UnitySingleton<GameController>.Instance.GameOver(1);

                break;

            case "Player":

                // When a chest key exists, the player needs HasKey to open the chest. In either
                // case, the collider is disabled and the body made static after the touch.
                if (UnitySingleton<MainCamera_script>.Instance.ChestKey != null && collision.collider.GetComponent<PlayerControl>().HasKey == true)
                {
                    Open();
                }
                else if (UnitySingleton<MainCamera_script>.Instance.ChestKey == null)
                {
                    Open();
                }

                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                break;
		}
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
		if (collision.tag == "FallDown")
		{
			if (collision.gameObject.GetComponent<FallDown_script>() != null)
			{
				pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
				UnitySingleton<MainCamera_script>.Instance.OpenKey("Princess");
			}
		}
        else if (collision.tag == "Bomb")
        {
             ToDie();

            UnitySingleton<GameController>.Instance.GameOver(1);
        }
    }

    /// <summary>
    /// 公主死亡 被敵人和炸彈碰到
    /// </summary>
    public void ToDie()
    {
        // Death hides the sprite with zero alpha and takes the chest out of physics instead of
        // destroying the object.
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    private void Open()
    {
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            ThisSource.Play();
        }

        GetComponent<Animator>().SetTrigger("Open");
        // Started by name; the diamond appears 0.5 seconds after opening.
        StartCoroutine("ShowDiamond");
    }

    private IEnumerator ShowDiamond()
    {
        yield return new WaitForSeconds(0.5f);
        blueDiamond.SetActive(true);
    }
}
