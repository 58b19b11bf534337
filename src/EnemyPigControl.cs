/*
 * Drives an enemy pig that waits in an idle state and, once moving, plans a grid path toward the
 * princess (falling back to the player) and walks it one step at a time. Update applies the
 * sideways slide and the oil slowdown each frame, while FixedUpdate runs the FSM's current state,
 * Reason before Act. Collisions and triggers decide death and freezing and keep the pig's current
 * grid cell up to date. OpenKey arms the idle state's openKey flag, which that state consumes to
 * switch to moving. The moving state returns to idle once its search fails or its path runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPigControl : BaseNPCControl
{
	private FSMSystem fsm;
	private EnemyPigIdleState idle;
	private EnemyPigMovingState moving;

	public void SetTransition(Transition t) { fsm.PerformTransition(t); }

	public void Start()
	{
        // MakeFSM must run before the first FixedUpdate, which dereferences fsm and its current
        // state.
        MakeFSM();
    }

    private void Update()
    {
        // 向右或左移動
        if (onLeft == true && life == true && inFrozen == false)
        {
            // Lerp with t = deltaTime * moveSpeed moves the pig by moveDis times t, and because
            // Lerp clamps t to 0..1 a frame never moves more than moveDis; e.g. deltaTime 0.02 at
            // moveSpeed 1 moves 0.02 * moveDis, and on oil (0.333) about a third of that.
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, transform.localPosition.x - moveDis, Time.deltaTime * moveSpeed), transform.localPosition.y);

            if (onOil == true)
            {
                // On oil the countdown runs a third as fast while moveSpeed is also a third, so
                // one step takes about three times longer yet covers about the same distance.
                moveTime -= Time.deltaTime / 3;
            }
            else
            {
                moveTime -= Time.deltaTime;
            }

            // 開始轉換方向冷卻時間
            if (moveTime <= 0)
            {
                // Clearing the flag ends this step; because of the else-if, only one direction is
                // handled per frame.
                onLeft = false;
            }
        }   
        else if (onRight == true && life == true && inFrozen == false)
        {
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, transform.localPosition.x + moveDis, Time.deltaTime * moveSpeed), transform.localPosition.y);

            if (onOil == true)
            {
                moveTime -= Time.deltaTime / 3;
            }
            else
            {
                moveTime -= Time.deltaTime;
            }

            // 開始轉換方向冷卻時間
            if (moveTime <= 0)
            {
                onRight = false;
            }
        }

        // 計算油之影響時間
        if (oilTime <= 0 && onOil == true)
        {
            // This check comes before the decrement below, so normal speed returns on the frame
            // after oilTime reaches zero.
            onOil = false;
            moveSpeed = 1;
        }

        if (onOil == true)
        {
            // Speed is reapplied every frame while oiled, after the movement block, so a change
            // first affects movement on the next frame.
            moveSpeed = 0.333f;
            oilTime -= Time.deltaTime;
        }
    }

    public void FixedUpdate()
	{
		// Reason runs before Act, so a failure flag set during Act only causes a transition on the
		// next fixed step.
		fsm.CurrentState.Reason(gameObject);
		fsm.CurrentState.Act(gameObject);
	}

    /// <summary>
    /// 與玩家，炸彈或其他敵人碰撞，自身死亡
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Player":

                // Touching the player kills the pig only while the player holds the weapon;
                // otherwise nothing happens here.
                if (collision.gameObject.GetComponent<PlayerControl>().OnWeapon == true)
                {
                    ToDie();
                }

                break;

            case "Enemy":

                ToDie();

                break;

            case "Bomb":

                ToDie();
                break;

            case "Prop":

                // Among props, only an ice potion freezes the pig; other props are ignored.
                if (collision.gameObject.GetComponent<IcePotionScript>() != null)
                {
                    inFrozen = true;
                    Frozen(inFrozen);
                }

                break;

        }
    }

    /// <summary>
    /// 背對方向
    /// </summary>
    /// <returns></returns>
    private IEnumerator StopMove()
    {
        yield return new WaitForSeconds(0.5f);
        onMove = false;
    }

    public override void ToDie()
    {
        // Contains guards the removal because the trigger handlers may already have removed this
        // pig before calling ToDie.
        if (UnitySingleton<MainCamera_script>.Instance.pigList.Contains(this))
        {
            UnitySingleton<MainCamera_script>.Instance.pigList.Remove(this);
        }

        base.ToDie();
        // The object stays in the scene for one second after base.ToDie and is then destroyed.
        Destroy(gameObject, 1f);
    }

    private void MakeFSM()
    {
		// Both states map EnemyPigStay to idle and EnemyPigMoving to moving, so either transition
		// is accepted from either state.
		idle = new EnemyPigIdleState();
		idle.AddTransition(Transition.EnemyPigStay, StateID.EnemyPigIdle);
		idle.AddTransition(Transition.EnemyPigMoving, StateID.EnemyPigMoving);

		moving = new EnemyPigMovingState();
		moving.AddTransition(Transition.EnemyPigStay, StateID.EnemyPigIdle);
		moving.AddTransition(Transition.EnemyPigMoving, StateID.EnemyPigMoving);

		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(moving);
	}

    protected override void Frozen(bool frozen)
    {
        base.Frozen(frozen);

        if (frozen == true)
        {
            // Switches the object to layer 19 while frozen and back to layer 9 on thaw.
            gameObject.layer = 19;
        }
        else
        {
            gameObject.layer = 9;
        }
    }

    /// <summary>
    /// 接收key傳來之訊息，一個key garbage一次
    /// 立刻開搜尋路徑 或解凍 然後搜尋路徑
    /// </summary>
    public void OpenKey(string type = "default")
    {
        // While frozen, only a "Key" message counts: each one spends one frozenTime, and at zero
        // the pig thaws and the idle state is armed. For example, frozenTime 2 needs two Key
        // calls. Any other type is ignored while frozen. When not frozen, every call arms
        // idle.openKey; if the FSM is in the moving state, the flag stays set until it returns to
        // idle, which then switches straight back to moving.
        if (inFrozen == true)
        {
            if (type.Equals("Key"))
            {
                if (frozenTime > 0)
                {
                    frozenTime--;
                }

                if (frozenTime <= 0)
                {
                    inFrozen = false;
                    Frozen(inFrozen);

                    idle.openKey = true;
                }
            }
        }
        else
        {
            idle.openKey = true;
        }
    }

    /// <summary>
    /// 觸碰打火母、地面、遇到王子後會開搜尋路徑
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Bomb":

                UnitySingleton<MainCamera_script>.Instance.pigList.Remove(this);
                ToDie();

                break;
            case "FallDown":
                if (collision.gameObject.GetComponent<FallDown_script>() != null)
                {
                    // The cell comes from the floor tile's grid, which keeps pos matching the
                    // mapDic key used by the moving state's search.
                    if (pos != collision.gameObject.GetComponent<FallDown_script>().grid.Pos)
                    {                        
                        pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
                    }

                    // Landing calls the camera singleton's OpenKey with "Pig" only when the moving
                    // state has no steps queued (null or empty), so a pig still following a path
                    // does not send it.
                    if (moving.toDoStack == null || moving.toDoStack.Count == 0)
                    {
                        UnitySingleton<MainCamera_script>.Instance.OpenKey("Pig");
                    }

                    // A tile marked ToBeStone kills the pig, after the cell has already been
                    // updated above.
                    if (collision.gameObject.GetComponent<FallDown_script>().ToBeStone == true)
                    {
                        ToDie();
                    }
                }

                break;

            case "Enemy":

                UnitySingleton<MainCamera_script>.Instance.pigList.Remove(this);
                ToDie();

                break;
        }
    }

    /// <summary>
    /// 掉到石磚、油
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerStay2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "FallDown":

                if (collision.gameObject.GetComponent<FallDown_script>() != null)
                {
                    // Checked every physics step while the pig touches a tile whose grid is not
                    // marked down and onDown is set; each match starts another DelayToDown
                    // coroutine.
                    if (collision.gameObject.GetComponent<FallDown_script>().grid.down == false && onDown == true)
                    {
                        StartCoroutine(DelayToDown());
                    }
                }

                break;
        }

        // Oil is detected by a collider named ElementTrigger whose parent ElementPixScript has
        // type Oil. Staying on it keeps resetting oilTime to one second, so the slowdown lasts
        // about one second after the pig leaves the oil.
        if (collision.name.Equals("ElementTrigger") == true && collision.GetComponentInParent<ElementPixScript>().type == ElementType.Oil)
        {
            // 一秒長度
            onOil = true;
            oilTime = 1;
        }
    }
}

/// <summary>
/// 豬隊閒置
/// </summary>
public class EnemyPigIdleState : FSMState
{
    public EnemyPigIdleState()
    {
        stateID = StateID.EnemyPigIdle;
    }

    /// <summary>
    /// 進入狀態
    /// </summary>
    public override void DoBeforeEntering() { }

    /// <summary>
    /// 離開狀態
    /// </summary>
    public override void DoBeforeLeaving() {}

    /// <summary>
    /// 判斷用
    /// </summary>
    /// <param name="player"></param>
    public override void Reason(GameObject player) {

        // openKey is a one-shot flag: it is cleared before the transition so that a single OpenKey
        // call causes only one switch to moving.
        if (openKey == true)
        {
            openKey = false;

            player.GetComponent<EnemyPigControl>().SetTransition(Transition.EnemyPigMoving);
        }
    }

    /// <summary>
    /// 行為用
    /// </summary>
    /// <param name="player"></param>
    public override void Act(GameObject player)
    {
        // Stay
    }
}

/// <summary>
/// 追蹤玩家
/// </summary>
public class EnemyPigMovingState : FSMState
{
    /// <summary>
    /// Start and goal cells of the current search, looked up in the camera's map by grid position.
    /// </summary>
    private Grid_script npc;
    private Grid_script npcGoto;

    /// <summary>
    /// true = 可到 false = 卡住
    /// </summary>
    private bool success = true;

    /// <summary>
    /// Allows one path computation per stay in this state; Act clears it after searching and
    /// DoBeforeLeaving sets it again.
    /// </summary>
    public bool search = true;

    Dictionary<Vector2, Grid_script> mapDic = new Dictionary<Vector2, Grid_script>();

    public EnemyPigMovingState()
    {
        stateID = StateID.EnemyPigMoving;
    }

    /// <summary>
    /// 進入狀態
    /// </summary>
    public override void DoBeforeEntering()
    {
        // Clears the failure flag on entry so that Reason does not send the pig straight back to
        // idle.
        success = true;
    }

    /// <summary>
    /// 離開狀態
    /// </summary>
    public override void DoBeforeLeaving()
    {
        search = true;
    }

    /// <summary>
    /// 判斷用
    /// </summary>
    /// <param name="player"></param>
    public override void Reason(GameObject player)
    {
        // success becomes false when no path is found or the path is used up, which returns the
        // pig to idle through EnemyPigStay.
        if (success == false)
        {
            player.GetComponent<EnemyPigControl>().SetTransition(Transition.EnemyPigStay);
        }
    }

    /// <summary>
    /// 行為用
    /// </summary>
    /// <param name="player"></param>
    public override void Act(GameObject player)
    {
        // No new search starts while a left, down or right step is in progress.
        if (player.GetComponent<EnemyPigControl>().GetLeft() || player.GetComponent<EnemyPigControl>().GetDown() || player.GetComponent<EnemyPigControl>().GetRight())
        {
            search = false;
        }

        if (search == true)
        {
            mapDic = UnitySingleton<MainCamera_script>.Instance.mapDic;
            // Both the pig's and the target's positions must be keys of the camera's map;
            // otherwise the dictionary indexer throws KeyNotFoundException.
            npc = mapDic[player.GetComponent<EnemyPigControl>().Pos];

            npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Princess.Pos];

            SearchNode searchNode = new SearchNode(npc);
            SearchNode searchNode2 = new SearchNode(npcGoto);

            AStar ast = new AStar(searchNode, searchNode2, mapDic);
            toDoStack = ast.StartAI();

            if (toDoStack == null && UnitySingleton<MainCamera_script>.Instance.Player != null)
            {
                npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Player.Pos];

                searchNode2 = new SearchNode(npcGoto);

                ast = new AStar(searchNode, searchNode2, mapDic);
                toDoStack = ast.StartAI();

                if (toDoStack == null)
                {
                    success = false;
                }
            }

            search = false;
        }

        // 到達方向
        if (toDoStack != null && toDoStack.Count > 0)
        {
            player.GetComponent<EnemyPigControl>().OnMove = true;

            // A queued Down step is taken while the down flag is set; otherwise the next step is
            // popped only when all three movement flags are clear.
            if (player.GetComponent<EnemyPigControl>().GetDown() == true && toDoStack.Peek() == SearchDirection.Down)
            {
                player.GetComponent<EnemyPigControl>().DelayToDo(toDoStack.Pop());
            }

            if (player.GetComponent<EnemyPigControl>().GetDown() == false && player.GetComponent<EnemyPigControl>().GetLeft() == false && player.GetComponent<EnemyPigControl>().GetRight() == false)
            {
                player.GetComponent<EnemyPigControl>().DelayToDo(toDoStack.Pop());
            }
        }
        else
        {
            // A null or empty stack means the path is finished or was never found; clearing OnMove
            // and failing sends the pig to idle on the next Reason.
            player.GetComponent<EnemyPigControl>().OnMove = false;
            success = false;
        }
    }
}
