/*
 * The same script runs on a chair body (IsParent true) and on a child collider under it (IsParent
 * false), and the two split the work. The child handles triggers. An ExpDis explosion or Fire
 * heats both the child and the body and starts IsFFF on the body's animator; an explosion also
 * knocks the body's rigidbody away. Standing in Water or Oil turns off the body's gravity and
 * lifts it. The body handles collisions, passing heat to an unheated chair it hits on layer 16.
 */
using UnityEngine;

public class bgPropChair_script : MonoBehaviour
{
    // 椅子标签。0代表左侧椅子；1代表右侧椅子；2代表背景椅子
    public int who;
    //现在是否被点燃
    public bool IsHeat;
    //是否是椅子本体
    public bool IsParent;

    //父物体
    private Transform OnaTran;
    //父物体刚体
    private Rigidbody2D ThisRig;
    //父物体的动画组件
    private Animator ThisAnimator;

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // ThisRig and ThisAnimator come from the parent transform, so for a child they are the
        // body's components; a chair with no parent keeps them null.
        OnaTran = transform.parent;
        if (OnaTran != null)
        {
            ThisRig = OnaTran.GetComponent<Rigidbody2D>();
            ThisAnimator = OnaTran.GetComponent<Animator>();
        }
        IsHeat = false;
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    //刚体碰到后的
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (IsParent)
        {
            
            if (collision.gameObject.layer == 16 && IsHeat)
            {
                bgPropChair_script otherChair = collision.gameObject.GetComponent<bgPropChair_script>();
                // Only a chair not already heated is lit, so two heated chairs touching do nothing
                // more.
                if(otherChair != null && otherChair.IsHeat == false)
                {
                    otherChair.IsHeat = true;
                    otherChair.GetComponent<Animator>().SetBool("IsFFF", true);
                }
            }
        }
        else
        {
            return;
        }
    }
    //当触发的时候
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!IsParent)
        {
            if (collision.gameObject.name == "ExpDis")
            {
                IsHeat = true;
                // The body's flag is set too, because only the body's collision handler spreads
                // heat.
                OnaTran.GetComponent<bgPropChair_script>().IsHeat = true;
                ThisAnimator.SetBool("IsFFF", true);
                // The impulse points away from the explosion: a chair at x 3 with the blast at x 1
                // gets (6, 8), right and up, and equal x gives a straight upward push.
                if (transform.position.x > collision.transform.position.x)
                {
                    ThisRig.AddForce(new Vector2(6, 8), ForceMode2D.Impulse);
                }
                else if (transform.position.x < collision.transform.position.x)
                {
                    ThisRig.AddForce(new Vector2(-6, 8), ForceMode2D.Impulse);
                }
                else
                {
                    ThisRig.AddForce(Vector2.up * 6, ForceMode2D.Impulse);
                }
            }

            if (collision.gameObject.tag == "Fire")
            {
                ThisAnimator.SetBool("IsFFF", true);
                IsHeat = true;
                OnaTran.GetComponent<bgPropChair_script>().IsHeat = true;
            }
        }
        else
        {
            return;
        }

    }
     //当持续触发的时候
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!IsParent)
        {
            if (collision.tag == "Water" || collision.tag == "Oil")
            {
                // Gravity is off and a small upward force is added on each stay callback, so the
                // chair drifts up while inside the liquid.
                ThisRig.gravityScale = 0f;
                ThisRig.AddForce(Vector3.up * 0.12f);
            }
           
        }
       
        
    }
    //当离开的时候
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!IsParent)
        {
            if (collision.tag == "Water" || collision.tag == "Oil")
            {
                // Gravity goes back to 1 on exit, not to any earlier value.
                ThisRig.gravityScale = 1f;
            }
            
        }
    }

    // Destroy this
    public void Decade()
    {
        Destroy(gameObject);
    }
}
