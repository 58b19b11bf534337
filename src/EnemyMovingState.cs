/*
 * Moving state of the regular enemy's FSM. When the enemy is not already moving, it plans once per
 * entry with AStar over MainCamera_script.mapDic. It tries the princess first, then the player if
 * one exists, then every pig in pigList, keeping the shortest non-empty pig path. Each step pops
 * one direction into DelayToDo, taking a pending Down at once while falling. It also sets
 * FirstSearch and OnMove. No path, or an emptied stack, clears success so Reason returns to idle.
 * Leaving resets search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 狀為狀態，此檔為搜尋狀態
/// </summary>
public class EnemyMovingState : FSMState
{
    Grid_script npc;
    Grid_script npcGoto;
    bool success = true;
    public bool search = true;

    Dictionary<Vector2, Grid_script> mapDic = new Dictionary<Vector2, Grid_script>();
    public EnemyMovingState()
    {
        stateID = StateID.EnemyMoving;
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
            player.GetComponent<EnemyController>().SetTransition(Transition.EnemyStay);
        }
    }

    /// <summary>
    /// 呼叫A*搜尋法  =  公主 ， 玩家 ， 小豬
    /// </summary>
    /// <param name="player"></param>
    public override void Act(GameObject player)
    {

        if (player.GetComponent<EnemyController>().GetLeft()
            || player.GetComponent<EnemyController>().GetDown()
            || player.GetComponent<EnemyController>().GetRight())
        {
            search = false;
        }
        if (search)
        {
            mapDic = UnitySingleton<MainCamera_script>.Instance.mapDic;

            // The dictionary indexer throws KeyNotFoundException when a Pos is not a mapped cell.
            npc = mapDic[player.GetComponent<EnemyController>().Pos];
            npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Princess.Pos];


            SearchNode searchNodePos = new SearchNode(npc);
            SearchNode searchNodeTar = new SearchNode(npcGoto);
            AStar aStar = new AStar(searchNodePos, searchNodeTar, mapDic);

            toDoStack = aStar.StartAI();

            if (toDoStack == null)
            {
                if (UnitySingleton<MainCamera_script>.Instance.Player != null)
                {
                    npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Player.Pos];


                    searchNodeTar = new SearchNode(npcGoto);
                    aStar = new AStar(searchNodePos, searchNodeTar, mapDic);

                    toDoStack = aStar.StartAI();

                    if (toDoStack == null)
                    {
                        List<EnemyPigControl> list = UnitySingleton<MainCamera_script>.Instance.pigList;
                        // Pig paths are compared by step count. Example: pigs giving paths of 5, 3
                        // and null steps leave the 3-step path.
                        for (int i = 0; i < list.Count; i++)
                        {
                            npcGoto = mapDic[list[i].Pos];


                            searchNodeTar = new SearchNode(npcGoto);
                            aStar = new AStar(searchNodePos, searchNodeTar, mapDic);

                            Stack<SearchDirection> pigStack = aStar.StartAI();

                            if (pigStack!=null)
                            {

                                if (toDoStack == null)
                                {
                                    toDoStack = pigStack;
                                }
                                else
                                {
                                    // The comparison is strict, so on a tie the earlier pig in the
                                    // list is kept.
                                    if (pigStack.Count > 0 && pigStack.Count < toDoStack.Count)
                                    {
                                        toDoStack = pigStack;
                                    }

                                }   
                            }
                          
                        }

                        if (toDoStack == null)
                        {
                            success = false;
                        }
                    }
                }


            }
            // Planning is turned off until DoBeforeLeaving sets search again.
            search = false;
        }

        ///判斷輸出方向
        if (toDoStack != null && toDoStack.Count > 0)
        {
            player.GetComponent<EnemyController>().FirstSearch = true;

            player.GetComponent<EnemyController>().OnMove = true;

            // While falling, a Down at the top is handed over at once; the next check returns
            // because GetDown is still true.
            if (player.GetComponent<EnemyController>().GetDown() && toDoStack.Peek() == SearchDirection.Down)
            {
                player.GetComponent<EnemyController>().DelayToDo(toDoStack.Pop());
            }

            if (player.GetComponent<EnemyController>().GetDown() || player.GetComponent<EnemyController>().GetLeft() || player.GetComponent<EnemyController>().GetRight())
            {
                return;
            }

            player.GetComponent<EnemyController>().DelayToDo(toDoStack.Pop());
        }
        else
        {
            // An empty or missing plan stops movement, and Reason switches to idle on the next
            // step.
            player.GetComponent<EnemyController>().OnMove = false;
            success = false;
        }
    }
}
