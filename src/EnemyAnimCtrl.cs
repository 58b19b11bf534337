/*
 * Drives an enemy's Animator from its EnemyController each physics step and plays an attack sound
 * on contact. Awake caches the components and picks the clip once by the controller's isPriate
 * flag. FixedUpdate maps state to animator parameters by priority: death, falling, walking, then
 * idle. Collisions with Player- or Enemy-tagged colliders play the clip and fire the Hit trigger.
 */
using UnityEngine;

public class EnemyAnimCtrl : MonoBehaviour
{
    private EnemyController enemy;
    private Animator enemyAnim;
    private AudioSource ThisSource;
    private void Awake()
    {
        //获取行为组件
        enemy = GetComponent<EnemyController>();
        //获取动画控制器组件
        enemyAnim = GetComponent<Animator>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        // The clip is only assigned here, so later changes to isPriate do not change the sound.
        if (gameObject.GetComponent<EnemyController>().isPriate)
        {
            ThisSource.clip = AudioClips.PlayerAttack;
        }
        else
        {
            ThisSource.clip = AudioClips.EnemyAttack;
        }
    }
    private void FixedUpdate()
    {
        if (!enemy.GetLife())    //如果死亡：死亡 = true；下落 = false
        {
            enemyAnim.SetTrigger("isDead");
            enemyAnim.SetBool("isFall", false);
        }
        else if (enemy.GetDown())    //如果下落：下落 = true;
        {
            enemyAnim.SetBool("isFall", true);
        }
        else if (enemy.GetRight() || enemy.GetLeft())    //如果走动 ：走动 = true; 下落 = false; 
        {
            enemyAnim.SetBool("isFall", false);
            // Facing is set by yaw alone, 0 for right and 180 for left; if both flags are true,
            // right wins.
            if (enemy.GetRight())
            {
                transform.rotation = Quaternion.identity;
            }
            else if (enemy.GetLeft())
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            enemyAnim.SetBool("isRun", true);
        }
        else   //表示静止：走动 = false; 下落 = false; 
        {
            enemyAnim.SetBool("isRun", false);
            enemyAnim.SetBool("isFall", false);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Player":
            case "Enemy":
                // PlayerPrefs.GetInt returns 0 for a missing key, so the sound plays unless Music
                // has been stored as 1.
                if (PlayerPrefs.GetInt("Music") != 1)
                {
                    ThisSource.Play();
                }
                enemyAnim.SetTrigger("Hit");
                break;
        }
    }
}
