/*
 * Runs the vertical variant of the breakable wall, which opens the left side of its grid and the
 * right side of that grid's OnAGrid neighbour, then breaks in a chain with the walls above and
 * below. Arming and the break conditions match the horizontal wall, plus two extra rules: a
 * collider named "TopRoad" is excluded, and the wall turns 180° when the cause lies at greater x.
 * BreakAge is guarded by IsBreakAge, and it raycasts along y on layer 20 to find walls of either
 * class and break the armed ones.
 */
using UnityEngine;

public class ConHazardWall_Left_script : MonoBehaviour
{
    public bool IsHazard;
    public Grid_script ThisGrid;
    public GameObject Scotch;
    public bool IsBreakAge;
    private Animator ThisAnimat;
    private Collider2D ThisColl;
    private RaycastHit2D HitUp;
    private ConHazardWall_Left_script UpHW;
    private RaycastHit2D HitDown;
    private ConHazardWall_Left_script DownHW;
    private AudioSource ThisSource;

    private void Awake()
    {
        ThisAnimat = gameObject.GetComponent<Animator>();
        ThisColl = gameObject.GetComponent<Collider2D>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.WallBreakAge;
        // Because Awake clears IsHazard, the Start branch needs IsHazard to be set between Awake
        // and Start.
        IsBreakAge = IsHazard = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        if(IsHazard == true) {
            ThisAnimat.SetBool("IsHazard", IsHazard);
            Scotch.SetActive(false);
        } 
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void OnMouseDown()
    {
        if (UnitySingleton<GameController>.Instance.OnNPCMove || Time.timeScale == 0) {
            return;
        }
        IsHazard = true;
        ThisAnimat.SetBool("IsHazard", IsHazard);
        Scotch.SetActive(false);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (Time.timeSinceLevelLoad > 0.5f) {
            if (IsHazard == true) {
                if (collision.gameObject.layer == 16) {
                    return;
                }
                // Two things never break this wall: objects under the same parent, and a collider
                // named "TopRoad".
                if (transform.parent != collision.transform.parent && collision.collider.name != "TopRoad") {
                    // When the hitting object's x is greater than this wall's x, the wall is
                    // rotated 180° about z before breaking. For example, a hitter at x=3 against a
                    // wall at x=1 flips it; a hitter at x=1 does not.
                    if (collision.transform.position.x > transform.position.x) {
                        transform.rotation = Quaternion.Euler(0, 0, 180f);
                    }
                    BreakAge();
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsHazard == true) {
            if (collision.gameObject.name == "ExpDis") {
                // The same side rule applies to an "ExpDis" trigger.
                if(collision.transform.position.x > transform.position.x) {
                    transform.rotation = Quaternion.Euler(0, 0, 180f);
                }
                BreakAge();
            }
        }
    }

    #region method
    public void BreakAge()
    {
        if (IsBreakAge == false) {
            if (PlayerPrefs.GetInt("Music") != 1) {
                ThisSource.Play();
            }
            ThisAnimat.SetBool("IsBreakAge", true);
            // Set before the raycasts so that neighbours calling back into this wall stop at the
            // guard.
            IsBreakAge = true;
            ThisColl.enabled = false;
            // Both sides of the opening are marked. OnAGrid is null-checked because a grid may
            // have no linked neighbour.
            ThisGrid.left = true;
            if(ThisGrid.OnAGrid != null) {
                ThisGrid.OnAGrid.right = true;
            }
            
            // The ray starts 2.6 units above centre and runs 2 units, covering y+2.6 to y+4.6, on
            // layer 20 only.
            HitUp = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 2.6f), Vector2.up, 2f, 1 << 20);
            if (HitUp) {
                UpHW = HitUp.collider.GetComponent<ConHazardWall_Left_script>();
                if (UpHW == null) {
                    // A hit without this class is treated as a horizontal wall and gets the same
                    // armed and not-broken check.
                    ConHazardWall wall = HitUp.collider.GetComponent<ConHazardWall>();
                    if (wall.IsHazard && !wall.IsBreakAge) {
                        wall.BreakAge();
                    }
                } else {
                    if (UpHW.IsHazard && !UpHW.IsBreakAge) {
                        UpHW.BreakAge();
                    }
                }
            }

            // This mirrors the upward ray, covering y-2.6 to y-4.6.
            HitDown = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - 2.6f), Vector2.down, 2f, 1<<20);
            if (HitDown) {
                DownHW = HitDown.collider.GetComponent<ConHazardWall_Left_script>();
                if(DownHW == null) {
                    ConHazardWall wall = HitDown.collider.GetComponent<ConHazardWall>();
                    if(wall.IsHazard && !wall.IsBreakAge) {
                        wall.BreakAge();
                    }
                } else {
                    if(DownHW.IsHazard && !DownHW.IsBreakAge) {
                        DownHW.BreakAge();
                    }
                }
            }
            UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
        }
    }

    void Decade()
    {
        Destroy(gameObject);
    }

    #endregion
}
