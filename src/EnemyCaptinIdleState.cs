/*
 * Idle state of the captain's FSM. Reason waits for the openKey flag and then asks the controller
 * to switch to the moving state. While the captain is alive and not frozen, Act casts one ray 100
 * units to each side from just beside the body. When the first hit is the player or a pig, Act
 * turns the captain that way and sets Attack.
 */
using UnityEngine;

/// <summary>
/// 
/// 狀為狀態，此檔為等待
/// </summary>
public class EnemyCaptinIdleState : FSMState
{

    public EnemyCaptinIdleState()
    {
        stateID = StateID.EnemyCaptinIdle;
    }

    public override void DoBeforeEntering()
    {

    }

    public override void DoBeforeLeaving()
    {

    }

    /// <summary>
    /// 偵查
    /// 找到此OBJ所有該有的屬性
    /// </summary>
    /// <param name="player"></param>
    public override void Reason(GameObject player)
    {
        if (openKey)
        {
            // The flag is cleared before switching, so one OpenKey yields one transition.
            openKey = false;
            player.GetComponent<EnemyCaptinControl>().SetTransition(Transition.EnemyCaptinMoving);
        }
    }

    /// <summary>
    /// 做事
    /// 當自已為活著的怪物時會發射InRay(雷射)去尋找是否玩家與此OBJ之間有任何阻礙，
    /// 有的話會往玩家那面轉身
    /// </summary>
    /// <param name="player"></param>
    public override void Act(GameObject player)
    {
        if (player.GetComponent<EnemyCaptinControl>().GetLife() && !player.GetComponent<EnemyCaptinControl>().InFrozen)
        {
            // queriesHitTriggers is a global Physics2D setting: trigger colliders are skipped by
            // these rays and by every later query until something sets it back.
            Physics2D.queriesHitTriggers = false;
            // The right ray starts 0.6 to the right and 0.3 below the centre; the left ray below
            // starts 0.9 to the left, with a different layer mask.
            RaycastHit2D hitRight = Physics2D.Raycast(new Vector2(player.transform.position.x + 0.6f, player.transform.position.y - 0.3f), Vector3.right, 100, 136192);
            if (hitRight)
            {
                if (hitRight.collider.tag == "Player" || hitRight.collider.GetComponent<EnemyPigControl>() != null)
                {
                    // Identity rotation faces right; the left branch turns 180 degrees around y to
                    // face left.
                    player.transform.rotation = Quaternion.identity;
                    player.GetComponent<EnemyCaptinControl>().Attack = true;
                }
            }

            Physics2D.queriesHitTriggers = false;
            RaycastHit2D hitLeft = Physics2D.Raycast(new Vector2(player.transform.position.x - 0.9f, player.transform.position.y - 0.3f), Vector3.left, 100, 4330496);
            if (hitLeft)
            {
                if (hitLeft.collider.tag == "Player" || hitLeft.collider.GetComponent<EnemyPigControl>() != null)
                {
                    player.transform.rotation = Quaternion.Euler(0f, 180f, 0);
                    player.GetComponent<EnemyCaptinControl>().Attack = true;
                }
            }
        }
    }
}
