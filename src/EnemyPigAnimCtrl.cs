/*
 * Drives a pig enemy's Animator from EnemyPigControl each physics step with the same death,
 * falling, walking and idle priority, and plays the enemy attack clip when it bumps a player who
 * is not attacking.
 */
using UnityEngine;

public class EnemyPigAnimCtrl : MonoBehaviour
{
    private EnemyPigControl enemyPig;
    private Animator enemyPigAnim;
    private AudioSource ThisSource;
    private void Awake()
    {
        //获取行为组件
        enemyPig = GetComponent<EnemyPigControl>();
        //获取动画控制器组件
        enemyPigAnim = GetComponent<Animator>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.EnemyAttack;
    }
    private void FixedUpdate()
    {
        if (!enemyPig.GetLife())    //如果死亡：死亡 = true；下落 = false
        {
            enemyPigAnim.SetTrigger("isDead");
            enemyPigAnim.SetBool("isFall", false);
        }
        else if (enemyPig.GetDown())    //如果下落：下落 = true;
        {
            enemyPigAnim.SetBool("isFall", true);
        }
        else if (enemyPig.GetRight() || enemyPig.GetLeft())    //如果走动 ：走动 = true; 下落 = false; 
        {
            enemyPigAnim.SetBool("isFall", false);
            // Yaw is mirrored compared with the other controllers: right gives 180 and left gives
            // 0.
            if (enemyPig.GetRight())
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else if (enemyPig.GetLeft())
            {
                transform.rotation = Quaternion.identity;
            }
            enemyPigAnim.SetBool("isRun", true);
        }
        else   //表示静止：走动 = false;
        {
            enemyPigAnim.SetBool("isRun", false);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Player":
                // The pig reacts only while the player is out of its weapon state; a Player-tagged
                // object without PlayerControl would throw here.
                if (!collision.gameObject.GetComponent<PlayerControl>().OnWeapon)
                {
                    if (PlayerPrefs.GetInt("Music") != 1)
                    {
                        ThisSource.Play();
                    }
                    enemyPigAnim.SetTrigger("Hit");
                }
                break;
        }
    }
}
