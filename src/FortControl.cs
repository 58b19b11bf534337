/*
 * Runs a stationary cannon that, while shooting is enabled and it is not frozen, takes a bullet
 * from the object pool about every 0.3 seconds, places it beside the cannon and hands it the
 * cannon and its facing. Init sets the facing and whether the cannon is single-use. CheckOneTime
 * and collisions remove the cannon, dropping it from the camera singleton's fortList. An ice
 * potion freezes it, and two OpenKey calls thaw it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FortControl : MonoBehaviour
{
    private bool inFrozen;
    public bool InFrozen
    {
        set
        {
            inFrozen = value;
        }

        get
        {
            return inFrozen;
        }
    }

    private float shootInterval = 0.3f;
    private float timer;

    private bool onLeft = true;
    public bool OnLeft
    {
        set
        {
            onLeft = value;
        }

        get
        {
            return onLeft;
        }
    }

    /// <summary>
    /// 一次性的炮台
    /// </summary>
    private bool oneTime = true;
    public bool OneTime
    {
        set
        {
            oneTime = value;
        }

        get
        {
            return oneTime;
        }
    }

    private bool onShoot = true;
    public bool OnShoot
    {
        set
        {
            onShoot = value;
        }

        get
        {
            return onShoot;
        }
    }

    private int frozenTime = 2;

    private Transform shootPoint;

    private AudioSource ThisSource;

    private void Awake()
    {
        shootPoint = transform.Find("ShootPoint");

        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.Fire;
    }

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    private void Update()
    {
        if (onShoot == true && inFrozen == false)
        {
            timer += Time.deltaTime;

            // 發射子彈 delay
            if (timer > shootInterval)
            {
                // timer resets to 0 after a shot instead of keeping the remainder, so each shot
                // fires on the first frame past 0.3 seconds; at 60 frames per second that is
                // roughly every 18 to 19 frames.
                GameObject bullet = (GameObject)ObjectPool.instance.Get("Bullet", shootPoint.position, Quaternion.identity);

                // GetInt returns 0 when the key is missing, so the shot sound plays unless the
                // Music setting is exactly 1.
                if (PlayerPrefs.GetInt("Music") != 1)
                {
                    ThisSource.Play();
                }

                bullet.transform.SetParent(transform.parent);
                bullet.GetComponent<BulletMove>().MyFort = this;
                bullet.GetComponent<BulletMove>().OnLeft = OnLeft;

                // 重新計算 
                timer = 0;
            }
        }
    }

    /// <summary>
    /// 初始化炮台
    /// true = 左 false = 右
    /// true = 一次性 false = 重複使用
    /// </summary>
    public void Init(bool onLeft, bool oneTime)
    {
        this.onLeft = onLeft;
        this.oneTime = oneTime;

        if (onLeft == false)
        {
            // Flipping the x scale mirrors the sprite and its ShootPoint child for a cannon that
            // faces right.
            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        }

        if (oneTime == false)
        {
            // 暗粉色
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0.5f);
        }
    }

    public void CheckOneTime()
    {
        // Reusable cannons survive this check; only single-use ones are destroyed.
        if (oneTime == true)
        {
            ToDestroy();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
			case "Bomb":
			case "Fire":

				ToDestroy();

				break;

			case "Enemy":

                // Enemy contact destroys only a single-use cannon, while bombs and fire always
                // destroy it.
                CheckOneTime();

                break;

            case "Prop":

                if (collision.gameObject.GetComponent<IcePotionScript>() != null)
                {
                    inFrozen = true;
                    Frozen(inFrozen);
                }

                break;
        }
    }

    private void Frozen(bool frozen)
    {
        if (frozen == true)
        {
            GetComponent<Animator>().speed = 0;
            GetComponent<SpriteRenderer>().color = new Color(0, 0.5f, 1);

            // Freezing makes the cannon single-use and sets two thaw hits, so OpenKey must run
            // twice; thawing resets the tint to plain white.
            oneTime = true;
            frozenTime = 2;
        }
        else
        {
            GetComponent<Animator>().speed = 1;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }
    }

    private void ToDestroy()
    {
        if (UnitySingleton<MainCamera_script>.Instance.fortList.Contains(this))
        {
            UnitySingleton<MainCamera_script>.Instance.fortList.Remove(this);
        }

        inFrozen = false;
        Frozen(inFrozen);

        Destroy(gameObject);
    }

    public void OpenKey()
    {
        // Calls while the cannon is not frozen do nothing.
        if (inFrozen == true)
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
}
