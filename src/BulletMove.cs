/*
 * Moves a pooled bullet horizontally at 6 units per second, leftward while OnLeft is true (the
 * default) and rightward otherwise. It returns the bullet to ObjectPool when it hits enemies,
 * keys, players, the princess, respawn points or hazard walls. An enemy hit other than
 * "ChestProp(Clone)" also reports to the owning FortControl through CheckOneTime when one is set.
 * An object named "Fort(Clone)" is destroyed by the bullet, which then returns itself to the pool.
 */
using UnityEngine;

public class BulletMove : MonoBehaviour
{


    /// <summary>
    /// 子弹移动速度
    /// </summary>
    private float speed = 6f;

    private bool onLeft = true;
    private FortControl myFort;

    public FortControl MyFort
    {
        get
        {
            return myFort;
        }

        set
        {
            myFort = value;
        }
    }

    public bool OnLeft
    {
        get
        {
            return onLeft;
        }

        set
        {
            onLeft = value;
        }
    }

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }
    private void FixedUpdate()
    {
        if (!OnLeft)
        {
            // Time.deltaTime inside FixedUpdate gives the fixed timestep, so each physics step
            // moves speed times that step.
            transform.Translate(Vector3.right * Time.deltaTime * speed);
        }
        else
        {
            transform.Translate(Vector3.left * Time.deltaTime * speed);
        }
    }

    public void pushThePool()
    {

        
        //回收子弹 的方法 （表示让子弹进入池子 变成不可见或者false）
        ObjectPool.instance.Return(gameObject);
        
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Enemy":
                if (MyFort != null)
                {
                    if(!collision.name.Equals("ChestProp(Clone)"))
                    {
                        MyFort.CheckOneTime();
                    }
                  
                }

                pushThePool();
                break;
            case "Key":
            case "Player":
            case "Princess":
            case "Respawn":
            case "HazardWall":
                pushThePool();
                break;

        }

        // Checked by name after the switch, so it applies whatever tag the fort carries.
        if(collision.name.Equals("Fort(Clone)"))
        {
            Destroy(collision.gameObject);
            pushThePool();
        }

    }
}
