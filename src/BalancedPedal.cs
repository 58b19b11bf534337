/*
 * Drives a see-saw pair of pedals: this object is the left pedal and its first child is the right
 * one. Each physics step slides the left pedal's box-collider offset one way and the right pedal's
 * the opposite way between upPosY and downPosY, according to LeftPedalIsDown. Init sets that flag
 * and the animator bools together. A collision after the StartTime countdown, while the left pedal
 * is fully up, switches back to left-down. Grid triggers save a grid's down flag and clear it
 * while inside, restore it on exit, and call OpenKey("All") on the camera singleton each time.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalancedPedal : MonoBehaviour
{
    private Animator leftAnim;
    private BoxCollider2D leftCollider;
    private Animator rightAnim;
    private BoxCollider2D rightCollider;
    /// <summary>
    /// Starts true, so the left collider sinks and the right one rises from the first physics step
    /// unless Init(false) is called first.
    /// </summary>
    private bool leftPedalIsDown = true ;
    public bool LeftPedalIsDown {
        get { return leftPedalIsDown ; }
        set { leftPedalIsDown = value ; }
    }
    /// <summary>
    /// Holds each grid's down value as it was when the grid entered a trigger, so OnTriggerExit2D
    /// can put it back; entries are never removed, and a later entry by the same grid overwrites
    /// its value.
    /// </summary>
    private Dictionary<Grid_script, bool> isDown = new Dictionary<Grid_script, bool>();
    /// <summary>
    /// Units of collider offset per second. At a physics step of 0.02 s a collider moves 0.04 per
    /// step, so the 1.07 span from 0.47 to -0.6 takes 27 steps, the last one clamped.
    /// </summary>
    private float moveSpeed = 2f ;
    public BoxCollider2D LeftCollider {
        get {return leftCollider ;}
        set {leftCollider = value ;}
    }
    /// <summary>
    /// Seconds that must pass before OnCollisionEnter2D may flip the pedals; FixedUpdate counts it
    /// down.
    /// </summary>
    private float startTime = 1f ;
    public float StartTime {
        get { return startTime ; }
        set { startTime = value ; }
    }
    /// <summary>
    /// Local y offsets the colliders move between; upPosY must be greater than downPosY for the
    /// clamps in FixedUpdate to hold.
    /// </summary>
    public float upPosY = 0.47f  , downPosY = -0.6f ;

    void Awake()
    {
        leftAnim = GetComponent<Animator>();
        LeftCollider = GetComponent<BoxCollider2D>();
        // The right pedal must be child 0 and carry its own Animator and BoxCollider2D.
        rightAnim = transform.GetChild(0).GetComponent<Animator>();
        rightCollider = transform.GetChild(0).GetComponent<BoxCollider2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Steps move the colliders only; the animators are set separately by SetLeftDown and
    /// SetRightDown. Each branch moves toward its target only while short of it, then snaps to the
    /// exact bound once it overshoots.
    /// </summary>
    void FixedUpdate()
    {
        if(StartTime > 0) {
            // Stops once the value reaches zero or below, so it can end slightly negative.
            StartTime -= Time.deltaTime ;
        }
        if (LeftPedalIsDown ) {
            if(LeftCollider.offset.y > downPosY) {
                LeftCollider.offset = new Vector2(
                LeftCollider.offset.x,
                LeftCollider.offset.y - Time.deltaTime * moveSpeed
            );
            // The snap lands exactly on downPosY, so later steps skip this branch and the offset
            // holds still.
            if (LeftCollider.offset.y < downPosY) {
                LeftCollider.offset = new Vector2(
                    LeftCollider.offset.x,
                    downPosY
                );
            }
            }
            
        } else {
            if(LeftCollider.offset.y < upPosY) {
                LeftCollider.offset = new Vector2(
                LeftCollider.offset.x,
                LeftCollider.offset.y + Time.deltaTime * moveSpeed
                );
                // Assigning exactly upPosY here is what lets OnCollisionEnter2D test the offset
                // with ==.
                if (LeftCollider.offset.y > upPosY) {
                    LeftCollider.offset = new Vector2(
                        LeftCollider.offset.x,
                        upPosY
                    );
                }
            }
            
        }
        // The right collider always moves opposite to the left one under the same flag.
        if (LeftPedalIsDown) {
            if(rightCollider.offset.y < upPosY) {
                rightCollider.offset = new Vector2(
                rightCollider.offset.x,
                rightCollider.offset.y + Time.deltaTime * moveSpeed
            );
            if (rightCollider.offset.y > upPosY) {
                rightCollider.offset = new Vector2(
                    rightCollider.offset.x,
                    upPosY
                );
            }
            }
            
        } else {
            if(rightCollider.offset.y > downPosY) {
                rightCollider.offset = new Vector2(
                rightCollider.offset.x,
                rightCollider.offset.y - Time.deltaTime * moveSpeed
            );
            if (rightCollider.offset.y < downPosY) {
                rightCollider.offset = new Vector2(
                    rightCollider.offset.x,
                    downPosY
                );
            }
            }
            
        }
    }

    #region method
    /// <summary>
    /// Sets the flag that drives collider motion and the matching animator state in one call, so
    /// the visuals and colliders agree.
    /// </summary>
    public void Init(bool leftPedalIsDown)
    {
        LeftPedalIsDown = leftPedalIsDown ;
        if(leftPedalIsDown) {
            SetLeftDown();
        } else {
            SetRightDown();
        }
    }

    /// <summary>
    /// Each pedal has both an Up and a Down bool, set as a pair so that exactly one is true per
    /// pedal.
    /// </summary>
    public void SetLeftDown()
    {
        leftAnim.SetBool("Down", true);
        leftAnim.SetBool("Up", false);
        rightAnim.SetBool("Down", false);
        rightAnim.SetBool("Up", true);
    }

    public void SetRightDown()
    {
        leftAnim.SetBool("Down", false);
        leftAnim.SetBool("Up", true);
        rightAnim.SetBool("Down", true);
        rightAnim.SetBool("Up", false);
    }
    #endregion

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only flips toward left-down, and only once the left collider has fully risen and the
        // start delay has run out; nothing here flips it the other way.
        if (LeftPedalIsDown == false && StartTime <= 0 && LeftCollider.offset.y == upPosY) {
            Init(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Grid" && collision.GetComponent<Grid_script>() != null) {
            // The grid's down value is saved before it is forced to false, so the exit handler can
            // restore it.
            isDown[collision.GetComponent<Grid_script>()] = collision.GetComponent<Grid_script>().down;
            collision.GetComponent<Grid_script>().down = false;
            UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Grid" && collision.GetComponent<Grid_script>() != null) {
            // Relies on the value saved by OnTriggerEnter2D for this same grid.
            collision.GetComponent<Grid_script>().down = isDown[collision.GetComponent<Grid_script>()];
            UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
        }
    }
}
