using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 狀態之間的轉換條件
/// </summary>
public enum Transition
{
    LostPrincess,
    FindPrincess,
    EnemyStay,
    EnemyMoving,
    EnemyPigStay,
    EnemyPigMoving,
    EnemyCaptinStay,
    EnemyCaptinMoving
}

/// <summary>
/// 狀態的ID
/// </summary>
public enum StateID
{
    PlayerIdle,
    ChasingPrincess,
    EnemyIdle,
    EnemyMoving,
    EnemyPigIdle,
    EnemyPigMoving,
    EnemyCaptinIdle,
    EnemyCaptinMoving
}

/// <summary>
/// 狀態基類
/// </summary>
public abstract class FSMState
{
    protected StateID stateID;
    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    /// <summary>
    /// 收到key傳來之訊息
    /// </summary>
    public bool openKey;

    /// <summary>
    /// A*搜尋出的行走方向
    /// </summary>
    public Stack<SearchDirection> toDoStack = new Stack<SearchDirection>();

    public StateID ID
    {
        get
        {
            return stateID;
        }
    }

    public void AddTransition(Transition trans, StateID id)
    {
        // Dictionary.Add throws ArgumentException if one state is given the same transition twice.
        map.Add(trans, id);
    }

    /// <summary>
    /// 轉換條件對應的目標狀態
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public StateID GetOutputState(Transition trans)
    {
        // The indexer throws KeyNotFoundException for a transition that was not added to this
        // state, and PerformTransition does not catch it.
        return map[trans];
    }

    /// <summary>
    /// 進入狀態
    /// </summary>
    public virtual void DoBeforeEntering() { }

    /// <summary>
    /// 離開狀態
    /// </summary>
    public virtual void DoBeforeLeaving() { }

    /// <summary>
    /// 判斷用
    /// </summary>
    /// <param name="player"></param>
    public abstract void Reason(GameObject player);

    /// <summary>
    /// 行為用
    /// </summary>
    /// <param name="player"></param>
    public abstract void Act(GameObject player);
}

/// <summary>
/// 狀態機
/// </summary>
public class FSMSystem
{
    private List<FSMState> states = new List<FSMState>();
    private FSMState currentState;

    public FSMState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    /// <summary>
    /// 加入狀態，第一個加入的為當前狀態
    /// </summary>
    /// <param name="s"></param>
    public void AddState(FSMState s)
    {
        states.Add(s);

        // The first state becomes current without DoBeforeEntering being called.
        if (currentState == null)
        {
            currentState = s;
        }
    }

    /// <summary>
    /// 依轉換條件切換到目標狀態
    /// </summary>
    /// <param name="trans"></param>
    public void PerformTransition(Transition trans)
    {
        StateID id = currentState.GetOutputState(trans);

        // If no registered state has the target ID, the loop ends with no hook called and the
        // current state unchanged. A transition that maps to the current state's own ID runs its
        // leave and enter hooks on the same object.
        for (int i = 0; i < states.Count; i++)
        {
            if (states[i].ID == id)
            {
                currentState.DoBeforeLeaving();
                currentState = states[i];
                currentState.DoBeforeEntering();
                return;
            }
        }
    }
}
