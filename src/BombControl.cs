/*
 * Drives a bomb object. Contact with a player, enemy, princess or other bomb detonates it, and so
 * do trigger objects named "Kill" or "Chain", while touching an object carrying IcePotionScript
 * freezes it. Detonation does several things: it plays the bomb clip unless the "Music" preference
 * is 1, fires the "Bomb" animator trigger and pins the body. It also shows the "ExpDis" child,
 * shakes the main camera, schedules destruction after one second and breaks eligible hazard walls.
 * A frozen bomb thaws only after OpenKey has been called twice while frozen. Awake must run before
 * Bomb, since it caches the animator, explosion child and audio source.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BombControl : MonoBehaviour
{
    /// <summary>
    /// 動畫腳本
    /// </summary>
    private Animator anim;

    /// <summary>
    /// 火焰物件
    /// </summary>
    private GameObject exp;

    /// <summary>
    /// Serialized so it shows in the inspector; read and written by the collision handlers, OpenKey
    /// and ToDestroy.
    /// </summary>
    [SerializeField ]
    private bool inFrozen;
    /// <summary>
    /// 爆炸聲効
    /// </summary>
    private AudioSource ThisSource;

    public bool InFrozen
    {
        get
        {
            return inFrozen;
        }

        set
        {
            inFrozen = value;
        }
    }

    /// <summary>
    /// Number of OpenKey calls still needed to thaw; Frozen(true) resets it to 2 each time.
    /// </summary>
    private int frozenTime = 2;
    private GameObject[] HazardWalls;

    // Use this for initialization
    void Awake ()
    {
        anim = GetComponent<Animator>();
        // Requires a child named "ExpDis"; it stays hidden until Bomb shows it as the blast.
        exp = transform.Find("ExpDis").gameObject;
        exp.SetActive(false);
        ThisSource = gameObject.GetComponent<AudioSource>();
        // The clip is assigned once here, so Bomb only has to call Play.
        ThisSource.clip = AudioClips.Bomb;
    }

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }
    /// <summary>
    /// Player-tagged triggers always detonate, Bomb-tagged ones only when named "Kill"; the "Chain"
    /// name check sits outside the switch, so it detonates whatever the tag.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            
            case "Player":
                Bomb();
                break;
            case "Bomb":
                if (collision.gameObject.name == "Kill")
                    Bomb();

                break;
          

        }

        if(collision.name.Equals("Chain"))
        {
            Bomb();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Player":
            case "Enemy":
            case "Princess":
                Bomb();
                break;

            case "Bomb":
                // A Bomb-tagged object named "Bullet" does not set this bomb off; any other
                // Bomb-tagged contact does.
                if (collision.gameObject.name != "Bullet")
                    Bomb();
                break;
            case "Prop":
                // Only props carrying IcePotionScript freeze the bomb; other props are ignored.
                if (collision.gameObject.GetComponent<IcePotionScript>() != null)
                {
                    inFrozen = true;
                    Frozen(inFrozen);
                }
           
                break;
            

        }
    }


    public void Bomb()
    {
        // GetInt returns 0 for a missing key, so the sound plays unless "Music" has been stored as
        // exactly 1.
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            ThisSource.Play();
        }

        anim.SetTrigger("Bomb");
        // Zero gravity, frozen constraints and a disabled circle collider hold the exploding bomb
        // in place and stop its own collider from raising further contacts.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        GetComponent<CircleCollider2D>().enabled = false;
        exp.SetActive(true);
        // Shake lasts 0.4 s with strength 0.5 on x and y, vibrato 30 and randomness 360, without
        // snapping or fade-out.
        Camera.main.transform.DOShakePosition(0.4f, new Vector3(0.5f, 0.5f, 0), 30, 360, false, false);
        // One-second delay leaves time for the explosion animation and blast child before the
        // object is destroyed.
        ToDestroy(1);
        BreakAgerHazardWall_1();
    }
    /// <summary>
    /// 炸彈變成冰塊狀態
    /// </summary>
    /// <param name="frozen"></param>
    private void Frozen(bool frozen)
    {
        // Freezing stops the animator, tints the sprite blue (0, 0.5, 1), resets the thaw count to
        // 2 and moves the object to layer 19; thawing restores speed 1, white and layer 13.
        if(frozen)
        {
            GetComponent<Animator>().speed =0 ;
            GetComponent<SpriteRenderer>().color = new Color(0, 0.5f, 1);
            frozenTime = 2;
            gameObject.layer = 19;
        }
        else
        {
            GetComponent<Animator>().speed = 1;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
            gameObject.layer = 13;            
        }

        
    }

    /// <summary>
    /// 炸彈爆炸消失
    /// </summary>
    /// <param name="time">延遲幾秒消失</param>
    private void ToDestroy(float time)
    {
        // Removing the bomb keeps MainCamera_script's bombList from holding a destroyed bomb.
        if (UnitySingleton< MainCamera_script >.Instance.bombList.Contains(this))
        {
            UnitySingleton<MainCamera_script>.Instance.bombList.Remove(this);
        }
        
        // Thawing first returns the animator speed to 1, so a bomb that explodes while frozen
        // still plays its explosion animation.
        inFrozen = false;
        Frozen(inFrozen);
        Destroy(gameObject, time);
    }

    public void OpenKey()
    {
        // Does nothing unless frozen. Example: after freezing, frozenTime is 2; the first call
        // makes it 1 and the second makes it 0 and thaws.
        if (inFrozen)
        {
            if (frozenTime > 0)
            {
                frozenTime--;
            }
            if (frozenTime <= 0)
            {
                inFrozen = false;
                Frozen(inFrozen);
            }
        }
    }

    private void BreakAgerHazardWall_1()
    {
        // Looks up every HazardWall-tagged object on each explosion; only clones with the two
        // exact names below are considered.
        HazardWalls = GameObject.FindGameObjectsWithTag("HazardWall");

        for(int i=0;i<HazardWalls.Length;i++)
        {
            if(HazardWalls[i].name == "ShankeHazardWall(Clone)")
            {
                // A wall is broken only while IsHazard is true and IsBreakAge is still false, so a
                // wall already breaking is not broken twice.
                if (HazardWalls[i].GetComponent<ShankeHazardWall_script>().IsHazard && !HazardWalls[i].GetComponent<ShankeHazardWall_script>().IsBreakAge)
                {
                    HazardWalls[i].GetComponent<ShankeHazardWall_script>().BreakAge();
                }
            }
            else if(HazardWalls[i].name == "ShankeHazardWall_Left(Clone)")
            {
                if (HazardWalls[i].GetComponent<ShankeHazardWall_Left_script>().IsHazard && !HazardWalls[i].GetComponent<ShankeHazardWall_Left_script>().IsBreakAge)
                {
                    // The left-hand wall variant also receives this bomb's transform.
                    HazardWalls[i].GetComponent<ShankeHazardWall_Left_script>().BreakAge(transform);
                }
            }
        }
    }
}
