/*
 * A wall cell the player can tap to arm as a hazard. Once armed, a collision from an object under
 * a different parent breaks it, unless that object is on layer 16 or its collider is named
 * "TopRoad". Breaking plays a sound, disables the collider and opens the owning grid's down edge.
 * It then starts the break animation and asks the main camera to re-check every key.
 */
using UnityEngine;

public class ShankeHazardWall_script : MonoBehaviour
{
    public Grid_script ThisGrid;
    public GameObject Scotch;
    
    public bool IsHazard;
    public bool IsBreakAge;
    BoxCollider2D ThisColl;
    Animator ThisAnimat;
    AudioSource ThisSource;

    void Awake()
    {
        ThisColl = this.gameObject.GetComponent<BoxCollider2D>();
        ThisAnimat = this.gameObject.GetComponent<Animator>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.WallBreakAge;
        // Both flags are cleared here, so an Inspector value for IsHazard never reaches Start;
        // Start's branch runs only if another script sets IsHazard after Awake.
        IsBreakAge = IsHazard = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (IsHazard)
        {
            ThisAnimat.SetBool("IsHazard", true);
            Scotch.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnMouseDown()
    {
        // Taps are ignored while an NPC is moving or while the game is paused with timeScale 0.
        if (GameController.Instance.OnNPCMove || Time.timeScale == 0) return;
        IsHazard = true;
        ThisAnimat.SetBool("IsHazard", true);
        Scotch.SetActive(false);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions in the first 0.5 seconds after a level loads never break the wall.
        if (Time.timeSinceLevelLoad > 0.5)
            if (IsHazard)
            {
                if (collision.gameObject.layer == 16) return;
                // Only bodies under a different parent can break it, so neighbouring pieces of the
                // same group never break it.
                if (transform.parent != collision.transform.parent
                    && collision.collider.name != "TopRoad")
                    BreakAge();
            }
    }

    public void BreakAge()
    {
        // The IsBreakAge guard makes repeated calls do nothing, so the sound, the grid change and
        // OpenKey happen once.
        if (!IsBreakAge)
        {
            // A "Music" value of 1 means sound effects are muted; a missing key reads as 0, so
            // sound plays.
            if (PlayerPrefs.GetInt("Music") != 1)
                ThisSource.Play();
            ThisColl.enabled = false;
            ThisGrid.down = true;
            ThisAnimat.SetBool("IsBreakAge", true);
            IsBreakAge = true;
            MainCamera_script.Instance.OpenKey("All");
        }
    }
    void Decade()
    {
        Destroy(this.gameObject);
    }
}
