/*
 * Drives the player's body and weapon Animators from PlayerControl and reacts to weapon hits.
 * Awake caches the controller, the body Animator, the Animator on the child named Weapon, and the
 * AudioSource with the player attack clip. FixedUpdate sets parameters by priority: death,
 * winning, falling, walking, then idle.
 */
using UnityEngine;

public class PlayerAnimCtrl : MonoBehaviour
{
    private PlayerControl player;
    private Animator playerAnim;
    private Animator weaponAnim;
    private AudioSource ThisSource;
    private void Awake()
    {
        //获取行为组件
        player = GetComponent<PlayerControl>();
        //获取动画控制器组件
        playerAnim = GetComponent<Animator>();
        weaponAnim = transform.Find("Weapon").GetComponent<Animator>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.PlayerAttack;
    }
    void Start()
    {
    }
    private void FixedUpdate()
    {
        if (!player.GetLife())    //如果死亡：死亡 = true；下落 = false
        {
            playerAnim.SetTrigger("isDead");
            playerAnim.SetBool("isFall", false);
        }
        else if (player.IsWinner)    //如果在领奖台：胜利 = true；下落 = false;
        {
            playerAnim.SetBool("isWinner", true);
            playerAnim.SetBool("isFall", false);
        }
        else if (player.GetDown())    //如果下落：下落 = true;
        {
            playerAnim.SetBool("isFall", true);
        }
        else if (player.GetRight() || player.GetLeft())    //如果走动 ：走动 = true; 下落 = false; 
        {
            playerAnim.SetBool("isFall", false);
            if (player.GetRight())
            {
                transform.rotation = Quaternion.identity;
            }
            else if (player.GetLeft())
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            playerAnim.SetBool("isRun", true);
        }
        else   //表示静止：走动 = false; 下落 = false; 
        {
            playerAnim.SetBool("isRun", false);
            playerAnim.SetBool("isFall", false);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (player.OnWeapon)   //player在攻击状态时且碰撞到enemy
        {
            switch (collision.collider.tag)
            {
                case "Enemy":
                case "Captin":
                    // A collider with no EnemyController passes; one that has it passes only when
                    // its IsPriate is false.
                    if (collision.collider.GetComponent<EnemyController>() == null || !collision.collider.GetComponent<EnemyController>().IsPriate)
                    {
                        // PlayerPrefs.GetInt returns 0 for a missing key, so the sound plays
                        // unless Music is stored as 1.
                        if (PlayerPrefs.GetInt("Music") != 1)
                        {
                            ThisSource.Play();
                        }
                        playerAnim.SetTrigger("Hit");
                        weaponAnim.SetTrigger("Hit");
                        if (weaponAnim.GetComponent<PlayerWeapon>() != null)
                        {
                            // When the weapon has not registered touching the enemy, the player
                            // turns around by adding 180 to its yaw: facing right at 0 becomes
                            // 180, and facing left at 180 becomes 360, which is the same as 0.
                            if (weaponAnim.GetComponent<PlayerWeapon>().TouchEnemy == false)
                            {
                                transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + 180, 0);
                            }
                        }
                    }
                    break;
            }
        }
    }
}
