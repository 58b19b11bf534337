using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// 狀為狀態，此檔為探索狀態
/// </summary>
public class EnemyCaptinMovingState : FSMState
{
    Grid_script npc;
    Grid_script npcGoto;
    bool success = true;
    public bool search = true;

    Dictionary<Vector2, Grid_script> mapDic = new Dictionary<Vector2, Grid_script>();
    public EnemyCaptinMovingState()
    {
        stateID = StateID.EnemyCaptinMoving;
    }

    public override void DoBeforeEntering()
    {
        // Entering clears any earlier failure so Reason does not switch straight back to idle.
        success = true;
    }

    public override void DoBeforeLeaving()
    {
        search = true;
    }

    public override void Reason(GameObject player)
    {
        if (!success)
        {
            player.GetComponent<EnemyCaptinControl>().SetTransition(Transition.EnemyCaptinStay);
        }
    }
    /// <summary>
    /// 呼叫A*搜尋法 = 只找公主
    /// </summary>
    /// <param name="player"></param>
    public override void Act(GameObject player)
    {

        if (search)
        {
            mapDic = UnitySingleton<MainCamera_script>.Instance.mapDic;

            // The dictionary indexer throws KeyNotFoundException when Pos is not a key, so the
            // captain and princess must sit on mapped cells before planning.
            npc = mapDic[player.GetComponent<EnemyCaptinControl>().Pos];
            npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Princess.Pos];


            SearchNode searchNodePos = new SearchNode(npc);
            SearchNode searchNodeTar = new SearchNode(npcGoto);
            AStar aStar = new AStar(searchNodePos, searchNodeTar, mapDic);
            // Planning happens once per entry; search is switched off below until DoBeforeLeaving
            // sets it again.
            toDoStack = aStar.StartAI();

            if (toDoStack == null)
            {
                success = false;
            }
            search = false;
        }

        ///判斷輸出方向
        if (toDoStack != null && toDoStack.Count > 0)
        {
            player.GetComponent<EnemyCaptinControl>().OnMove = true;

            // While falling, a Down at the top of the stack is handed over at once; the check
            // below then returns because GetDown is still true.
            if (player.GetComponent<EnemyCaptinControl>().GetDown() && toDoStack.Peek() == SearchDirection.Down)
            {
                player.GetComponent<EnemyCaptinControl>().DelayToDo(toDoStack.Pop());
            }

            if (player.GetComponent<EnemyCaptinControl>().GetDown() || player.GetComponent<EnemyCaptinControl>().GetLeft() || player.GetComponent<EnemyCaptinControl>().GetRight())
            {
                return;
            }

            player.GetComponent<EnemyCaptinControl>().DelayToDo(toDoStack.Pop());
        }
        else
        {
            player.GetComponent<EnemyCaptinControl>().OnMove = false;
            success = false;
        }

    }
}
