/*
 * Controls the hero, who in the chase state plans A* grid paths toward the weapon, then the chest
 * key, then the princess, and follows them one step at a time. Each fixed step runs the FSM's
 * current state, Reason then Act, and then applies the sideways slide and the oil slowdown, which
 * stop once the hero wins, dies or is frozen. Collisions decide death, pickups, freezing and the
 * win or loss at the princess. Triggers track the current grid cell and report it to the camera
 * singleton. OpenKey and SearchAgain set the idle state's openKey flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : BaseNPCControl
{
	private GameObject target;
	private FSMSystem fsm;
	private IdleState idle;
	private ChasetargetState chase;
	private bool hasKey;
	private bool isWinner;
	private bool onWeapon;
	private GameObject weapon;
	private Vector2 targetPos = new Vector2(-1, -1);

	public bool OnWeapon
	{
		set
		{
			onWeapon = value;
			// Setting the flag also activates the weapon child object.
			weapon.SetActive(true);
		}

		get
		{
			return onWeapon;
		}
	}

	public bool IsWinner
	{
		set
		{
			isWinner = value;
		}

		get
		{
			return isWinner;
		}
	}

	public bool HasKey
	{
		set
		{
			hasKey = value;
		}

		get
		{
			return hasKey;
		}
	}

	public void SetTransition(Transition t) { fsm.PerformTransition(t); }

	private void Awake()
    {
		// Looked up in Awake so the weapon child is available both to Start, which hides it, and
		// to the OnWeapon setter.
		weapon = transform.Find("Weapon").gameObject;
    }

	// Use this for initialization
	public void Start()
	{
		MakeFSM();
		weapon.SetActive(false);
	}

	// 角色移動，向右
	public void FixedUpdate()
	{
		// Time.deltaTime inside FixedUpdate is the fixed timestep, so the movement and the oil
		// countdown below advance once per physics step.
		fsm.CurrentState.Reason(gameObject);
		fsm.CurrentState.Act(gameObject);

		
		// 向右或左移動
		if (onLeft == true && life == true && isWinner == false && inFrozen == false)
		{
			// Same clamped Lerp step as the pig: moveDis times deltaTime times moveSpeed, e.g.
			// 0.02 * moveDis per step at speed 1.
			transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, transform.localPosition.x - moveDis, Time.deltaTime * moveSpeed), transform.localPosition.y);

			if (onOil == true)
			{
				// On oil, both the speed and the countdown run at a third, so a step lasts three
				// times as long over about the same distance.
				moveTime -= Time.deltaTime / 3;
			}
			else
			{
				moveTime -= Time.deltaTime;
			}

			// 開始轉換方向冷卻時間
			if (moveTime <= 0)
			{
				onLeft = false;
			}
		}
		else if (onRight == true && life == true && isWinner == false && inFrozen == false)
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
			onOil = false;
			// The reset runs before the decrement below, so normal speed returns one step after
			// oilTime reaches zero.
			moveSpeed = 1;
		}

		if (onOil == true)
		{
			moveSpeed = 0.333f;
			oilTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// 與敵人碰撞死亡
	/// </summary>
	/// <param name="collision"></param>
	private void OnCollisionEnter2D(Collision2D collision)
	{
		switch (collision.collider.tag)
		{
			case "Enemy":

                // An enemy that has an EnemyController kills the hero only when IsPriate is set,
                // armed or not. Any other enemy kills the hero unless the hero is armed, and a
                // collider named Chain kills even an armed hero.
                if (collision.collider.GetComponent<EnemyController>() != null)
                {
                    if (collision.collider.GetComponent<EnemyController>().IsPriate == true)
                    {
                        ToDie();
                    }
                }
                // 鋸齒球或CheakPoint地圖
                else if (OnWeapon == false || collision.collider.name == "Chain")
                {
                    ToDie();
                }

                break;

			case "Bomb":

                ToDie();

				break;

			case "Princess":

                // With no chest key in the level, touching the princess wins. When there is a key,
                // the hero must have HasKey set, or the game ends with GameOver(1).
                if (UnitySingleton<MainCamera_script>.Instance.ChestKey == null)
                {
                    isWinner = true;
                    UnitySingleton<GameController>.Instance.Pass();
                }
                else
                {
                    if (HasKey == false)
                    {
                        UnitySingleton<GameController>.Instance.GameOver( 1);
                    }
                    else
                    {
                        isWinner = true;
                        UnitySingleton<GameController>.Instance.Pass();
                    }
                }
				break;

			case "Weapon":

				// Picking up the weapon activates the hero's weapon child and destroys the pickup.
				OnWeapon = true;
				Destroy(collision.gameObject);

				break;

			case "Prop":

				if (collision.gameObject.GetComponent<IcePotionScript>() != null)
				{
					inFrozen = true;
					Frozen(inFrozen);
				}

				break;

			case "ChestKey":

				HasKey = true;

				break;
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		switch (collision.tag)
		{
			case "Bomb":

				ToDie();

				break;

			case "FallDown":

				if (collision.gameObject.GetComponent<FallDown_script>() != null)
				{

					// The camera's OpenKey is called only when the cell actually changes, so
					// moving within one tile reports it only once.
					if (pos != collision.gameObject.GetComponent<FallDown_script>().grid.Pos)
					{
						pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
						UnitySingleton<MainCamera_script>.Instance.OpenKey("Player");
					}

					if (collision.gameObject.GetComponent<FallDown_script>().grid.down == false && onDown == true)
					{
						StartCoroutine(DelayToDown());
					}

					if (collision.gameObject.GetComponent<FallDown_script>().ToBeStone == true)
					{
						ToDie();
					}
				}

				break;

			case "Enemy":

				// This trigger path reads the field directly and does not check EnemyController,
				// unlike the collision handler above.
				if (onWeapon == false || collision.name == "Chain")
				{
					ToDie();
				}

				break;
		}
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		switch (collision.tag)
		{
			case "FallDown":

				if (collision.gameObject.GetComponent<FallDown_script>() != null)
				{
					if (collision.gameObject.GetComponent<FallDown_script>().grid.down == false && onDown == true)
					{
						StartCoroutine(DelayToDown());
					}
				}

				break;
		}

		// Touching oil keeps oilTime at one second, so the slowdown ends about one second after
		// the hero leaves the oil.
		if (collision.name.Equals("ElementTrigger") == true && collision.GetComponentInParent<ElementPixScript>().type == ElementType.Oil)
		{
			// 一秒長度
			onOil = true;
			oilTime = 1;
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

    public void SearchAgain()
    {
		// The coroutine is started by its name, so renaming DelaySearchAgain breaks this call at
		// runtime rather than at compile time.
		StartCoroutine("DelaySearchAgain");
    }

	private IEnumerator DelaySearchAgain()
    {
		yield return new WaitForSeconds(1f);
		// Calls OpenKey with the default type, which does nothing while the hero is frozen because
		// only "Key" counts then.
		OpenKey();
	}

    public override void ToDie()
    {
        base.ToDie();
		// Any death of the hero ends the game with GameOver(1).
		UnitySingleton<GameController>.Instance.GameOver(1);
	}

	/// <summary>
	/// Player行為FSM
	/// </summary>
	private void MakeFSM()
	{
		idle = new IdleState();
		// Both states map LostPrincess to PlayerIdle and FindPrincess to ChasingPrincess.
		idle.AddTransition(Transition.LostPrincess, StateID.PlayerIdle);
		idle.AddTransition(Transition.FindPrincess, StateID.ChasingPrincess);

		chase = new ChasetargetState();
		chase.AddTransition(Transition.LostPrincess, StateID.PlayerIdle);
		chase.AddTransition(Transition.FindPrincess, StateID.ChasingPrincess);

		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chase);
	}

    /// <summary>
    /// 接收key傳來之訊息，一個key garbage一次
    /// 立刻開搜尋路徑 或解凍 然後搜尋路徑
    /// </summary>
    public void OpenKey(string type = "default")
    {
        // When frozen, each "Key" call lowers frozenTime by one, and at zero the hero thaws and
        // the idle state's openKey is set; other types are ignored. When not frozen, every call
        // sets openKey.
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
}

/// <summary>
/// 追蹤玩家
/// </summary>
public class ChasetargetState : FSMState
{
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

    public ChasetargetState()
    {
		stateID = StateID.ChasingPrincess;
	}

	/// <summary>
	/// 進入狀態
	/// </summary>
	public override void DoBeforeEntering()
	{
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
		if (success == false)
		{
			player.GetComponent<PlayerControl>().SetTransition(Transition.LostPrincess);
		}
	}

	/// <summary>
	/// 行為用
	/// </summary>
	/// <param name="player"></param>
	public override void Act(GameObject player)
	{
		// No new search starts while a left, down or right step is in progress.
		if (player.GetComponent<PlayerControl>().GetLeft() || player.GetComponent<PlayerControl>().GetDown() || player.GetComponent<PlayerControl>().GetRight())
        {
			search = false;
		}

		// Searching waits until half a second after the level has loaded.
		if (search == true && Time.timeSinceLevelLoad > 0.5f)
        {
			mapDic = UnitySingleton<MainCamera_script>.Instance.mapDic;
			npc = mapDic[player.GetComponent<PlayerControl>().Pos];

			if (UnitySingleton<MainCamera_script>.Instance.Weapon != null)
			{
				npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Weapon.Pos];

				SearchNode searchNode = new SearchNode(npc);
				SearchNode searchNode2 = new SearchNode(npcGoto);

				AStar ast = new AStar(searchNode, searchNode2, mapDic);
				toDoStack = ast.StartAI();
			}

            if (toDoStack == null || toDoStack.Count == 0)
            {
                if (UnitySingleton<MainCamera_script>.Instance.ChestKey != null)
                {
					npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.ChestKey.Pos];

                    SearchNode searchNode = new SearchNode(npc);
                    SearchNode searchNode2 = new SearchNode(npcGoto);

					AStar ast = new AStar(searchNode, searchNode2, mapDic);
					toDoStack = ast.StartAI();
                }
            }

            if (toDoStack == null || toDoStack.Count == 0)
            {
                if (UnitySingleton<MainCamera_script>.Instance.Princess != null)
                {
                    npcGoto = mapDic[UnitySingleton<MainCamera_script>.Instance.Princess.Pos];

                    SearchNode searchNode = new SearchNode(npc);
                    SearchNode searchNode2 = new SearchNode(npcGoto);

                    AStar ast = new AStar(searchNode, searchNode2, mapDic);
                    toDoStack = ast.StartAI();

                    // Only a null princess path marks failure here; an empty stack falls through
                    // to the else branch below, which fails as well.
                    if (toDoStack == null)
                    {
                        success = false;
                    }
                }
            }

            search = false;
        }

		// 到達方向
		if (toDoStack != null && toDoStack.Count > 0)
		{
			player.GetComponent<PlayerControl>().OnMove = true;
			// FirstSearch is set whenever a path is being followed.
			player.GetComponent<PlayerControl>().FirstSearch = true;

			// A queued Down step is taken while the down flag is set; otherwise the next step is
			// popped only when all three movement flags are clear.
			if (player.GetComponent<PlayerControl>().GetDown() == true && toDoStack.Peek() == SearchDirection.Down)
            {
				player.GetComponent<PlayerControl>().DelayToDo(toDoStack.Pop());
			}

			if (player.GetComponent<PlayerControl>().GetDown() == false && player.GetComponent<PlayerControl>().GetLeft() == false && player.GetComponent<PlayerControl>().GetRight() == false)
            {
				player.GetComponent<PlayerControl>().DelayToDo(toDoStack.Pop());
			}
		}
		else
		{
			// A finished or missing path stops the hero and fails, so the next Reason switches to
			// PlayerIdle through LostPrincess.
			player.GetComponent<PlayerControl>().OnMove = false;
			success = false;
		}
	}
}
