/*
 * Runs a breakable wall linked to one Grid_script, which breaks in a chain with its horizontal
 * neighbours. A click arms the wall unless an NPC is moving or the game is paused. An armed wall
 * breaks on a qualifying collision, or when a trigger named "ExpDis" touches it. BreakAge runs
 * once: it opens ThisGrid.down, then raycasts along x on layer 20 and breaks armed neighbours of
 * either wall class, so breakage spreads until it meets an unarmed or already broken wall.
 */
using UnityEngine;

public class ConHazardWall : MonoBehaviour
{
    public Grid_script ThisGrid;
    public GameObject Scotch;
    public bool IsHazard;
    public bool IsBreakAge;
    private BoxCollider2D ThisColl;
    private Animator ThisAnimat;
    private RaycastHit2D HitRight;
    private ConHazardWall rightHW;
    private RaycastHit2D HitLeft;
    private ConHazardWall leftHW;

    private AudioSource ThisSource;

    private void Awake()
    {
        ThisColl = gameObject.GetComponent<BoxCollider2D>();
        ThisAnimat = gameObject.GetComponent<Animator>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.WallBreakAge;
        // Awake clears IsHazard, so the Start branch runs only if another script sets IsHazard
        // after Awake and before Start.
        IsBreakAge = IsHazard = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        if(IsHazard == true) {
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
        // Clicks are ignored while the controller reports NPC movement or while time is stopped.
        if (UnitySingleton<GameController>.Instance.OnNPCMove || Time.timeScale == 0) {
            return;
        }
        IsHazard = true;
        ThisAnimat.SetBool("IsHazard", true);
        Scotch.SetActive(false);
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions in the first half second after level load are ignored.
        if (Time.timeSinceLevelLoad > 0.5f) { 
            if (IsHazard == true) {
                // Objects on layer 16 never break the wall.
                if (collision.gameObject.layer == 16) {
                    return;
                }
                // Objects that share this wall's parent do not break it.
                if (transform.parent != collision.transform.parent) {
                    BreakAge();
                }
            }
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if(IsHazard == true) {
            if(collision.gameObject.name == "ExpDis") {
                BreakAge();
            }
        }
    }

    #region method 

    public void BreakAge()
    {
        // IsBreakAge guards the body. It is set before the neighbour raycasts, so when a
        // neighbour's BreakAge looks back at this wall it sees it as broken and the recursion
        // ends.
        if (IsBreakAge == false) {
            if (PlayerPrefs.GetInt("Music") != 1) {
                ThisSource.Play();
            }
            // Disabling the collider stops it from taking further collisions once the break
            // starts.
            ThisColl.enabled = false;
            ThisGrid.down = true;
            ThisAnimat.SetBool("IsBreakAge", true);
            IsBreakAge = true;

            // The ray starts 2.1 units right of centre and runs 2 units, covering x+2.1 to x+4.1,
            // and hits only layer 20 (mask 1 << 20).
            HitRight = Physics2D.Raycast(new Vector2(transform.position.x + 2.1f, transform.position.y), Vector2.right, 2f, 1 << 20);
            if (HitRight) {
                rightHW = HitRight.collider.GetComponent<ConHazardWall>();
                if (rightHW == null) {
                    // The neighbour may be the vertical wall class instead; it gets the same armed
                    // and not-broken check.
                    ConHazardWall_Left_script wall = HitRight.collider.GetComponent<ConHazardWall_Left_script>();
                    if (wall.IsHazard && !wall.IsBreakAge) {
                        wall.BreakAge();
                    }
                } else {
                    if (rightHW.IsHazard && !rightHW.IsBreakAge) {
                        rightHW.BreakAge();
                    }
                }
            }

            // This mirrors the right-hand ray, covering x-2.1 to x-4.1.
            HitLeft = Physics2D.Raycast(new Vector2(transform.position.x - 2.1f, transform.position.y), Vector2.left, 2f, 1 << 20);
            if (HitLeft) {
                leftHW = HitLeft.collider.GetComponent<ConHazardWall>();
                if (leftHW == null) {
                    ConHazardWall_Left_script wall = HitLeft.collider.GetComponent<ConHazardWall_Left_script>();
                    if (wall.IsHazard && !wall.IsBreakAge) {
                        wall.BreakAge();
                    }
                } else {
                    if (leftHW.IsHazard && !leftHW.IsBreakAge) {
                        leftHW.BreakAge();
                    }
                }
            }
            // Called once per wall broken, so a chain of n walls makes n calls.
            UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
        }
    }

    void Decade()
    {
        Destroy(gameObject);
    }

    #endregion
}
