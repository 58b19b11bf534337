/*
 * Drives the captain's Animator and its Chain child from EnemyCaptinControl each physics step.
 * Awake caches components and looks up the child named Chain, which must exist or the lookup
 * throws; Start hides it. FixedUpdate sets parameters by priority (death, attack, falling,
 * walking, idle) and clears Hit in the three lowest branches.
 */
using UnityEngine;

public class EnemyCaptinAnimCtrl : MonoBehaviour
{
    private EnemyCaptinControl enemy;
    private Animator enemyAnim;
    private GameObject chain;
    private EnemyCaptinChainCtrl chainAnim;
    private AudioSource ThisSource;
    private void Awake()
    {
        //获取行为组件
        enemy = GetComponent<EnemyCaptinControl>();
        //获取动画控制器组件
        enemyAnim = GetComponent<Animator>();
        chain = transform.Find("Chain").gameObject;
        chainAnim = chain.GetComponent<EnemyCaptinChainCtrl>();
        ThisSource = gameObject.GetComponent<AudioSource>();
        ThisSource.clip = AudioClips.CaptainAttack;
    }
    private void Start()
    {
        chain.SetActive(false);
    }
    private void FixedUpdate()
    {
        if (!enemy.GetLife())    //如果死亡：死亡 = true；下落 = false
        {
            enemyAnim.SetTrigger("isDead");
            enemyAnim.SetBool("isFall", false);
        }
        else if (enemy.Attack)   //如果攻击 ：攻击 = true；下落 = false; 走动 = false;
        {
            enemyAnim.SetBool("Hit", true);
        }
        else if (enemy.GetDown())    //如果下落：下落 = true;
        {
            enemyAnim.SetBool("isFall", true);
            enemyAnim.SetBool("Hit", false);
        }
        else if (enemy.GetRight() || enemy.GetLeft())    //如果走动 ：走动 = true; 下落 = false; 
        {
            enemyAnim.SetBool("isFall", false);
            enemyAnim.SetBool("Hit", false);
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
            enemyAnim.SetBool("Hit", false);
        }
        // This check is separate from the chain above, so it runs even when the captain is dead.
        // The isPlaying test stops the clip restarting every physics step while Attack stays true;
        // the chain is shown and its own controller is told to attack.
        if(enemy.Attack)
        {
            if (PlayerPrefs.GetInt("Music") != 1 && !ThisSource.isPlaying)
            {
                ThisSource.Play();
            }
            chain.SetActive(true);
            chainAnim.Attack = true;
        }
    }
}
