/*
 * Controls a captain enemy. FixedUpdate runs a two-state FSM (idle and moving), and Update slides
 * the body left or right while a move is pending. Each step eases toward x minus or plus moveDis
 * until moveTime runs out, and oil slows both the countdown and the speed. Reaching the princess
 * calls GameOver(1) and stops all movement for good. Bombs, players holding a weapon, bullets,
 * "Kill" triggers and stone cells kill the captain, and an ice potion freezes it. Entering a new
 * grid cell records Pos and calls MainCamera_script.OpenKey with "Captin", while this class's
 * OpenKey flags the idle state to start moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// 此檔為相對照的控制腳本
/// </summary>
public class EnemyCaptinControl : BaseNPCControl
{


  
    private GameObject target;
    private FSMSystem fsm;
    private EnemyCaptinIdleState idle;
    private EnemyCaptinMovingState chase;
    /// <summary>
    /// Set once the princess is reached; blocks every further slide in Update.
    /// </summary>
    private bool isFailed;
    private Vector2 targetPos = new Vector2(-1, -1);
    /// <summary>
    /// Set true by EnemyCaptinIdleState.Act when its rays hit the player or a pig.
    /// </summary>
    private bool attack;

    public bool Attack
    {
        get
        {
            return attack;
        }

        set
        {
            attack = value;
        }
    }

    /// <summary>
    /// States call this with their own GameObject to switch the FSM.
    /// </summary>
    public void SetTransition(Transition t)
    {
        fsm.PerformTransition(t);
    }

    // Use this for initialization
    public void Start()
    {
        // Unity runs Start before the first FixedUpdate, so fsm exists before Reason and Act are
        // first called.
        MakeFSM();
    }

    public void FixedUpdate()
    {
        // Reason runs before Act; CurrentState is read again for Act, so if Reason changed it, the
        // new state acts in this same step.
        fsm.CurrentState.Reason(gameObject);
        fsm.CurrentState.Act(gameObject);
    }

    private void Update()
    {
        if (onLeft && life && !inFrozen && !isFailed)
        {
            // Lerp covers only a fraction of moveDis each frame. Example: moveDis 1, moveSpeed 1
            // and deltaTime 0.02 move x by 0.02 this frame.
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, transform.localPosition.x - moveDis, Time.deltaTime * moveSpeed), transform.localPosition.y);
            if (onOil)
            {
                // On oil the countdown runs at one third of the rate, so a move lasts three times
                // as long.
                moveTime -= (Time.deltaTime / 3);
            }
            else
            {
                moveTime -= Time.deltaTime;
            }

            if (moveTime <= 0)
            {
                onLeft = false;
            }
        }
        else if (onRight && life && !inFrozen && !isFailed)
        {
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, transform.localPosition.x + moveDis, Time.deltaTime * moveSpeed), transform.localPosition.y);
            if (onOil)
            {
                moveTime -= (Time.deltaTime / 3);
            }
            else
            {
                moveTime -= Time.deltaTime;
            }

            if (moveTime <= 0)
            {
                onRight = false;
            }
        }


        // Expiry is checked before the decrement below, so moveSpeed goes back to 1 on the frame
        // after oilTime reaches zero.
        if (oilTime <= 0 && onOil)
        {
            onOil = false;
            moveSpeed = 1;
        }

        if (onOil)
        {
            // While on oil, speed is held at one third every frame.
            moveSpeed = 0.333f;
            oilTime -= Time.deltaTime;
        }


    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Bomb":
                ToDie();
                break;
            case "Princess":
                onLeft = false;
                onRight = false;
                isFailed = true;
                UnitySingleton<GameController>.Instance.GameOver(1);
                break;
            case "Player":
                if (collision.gameObject.GetComponent<PlayerControl>().OnWeapon)
                {
                    ToDie();
                }
                break;
            case "Prop":
                if (collision.gameObject.GetComponent<IcePotionScript>() != null)
                {
                    inFrozen = true;
                    Frozen(inFrozen);
                }
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "FallDown":
                if (collision.gameObject.GetComponent<FallDown_script>() != null)
                {
                    // OpenKey is sent only when the cell changes, so staying inside one cell does
                    // not repeat it.
                    if (pos != collision.gameObject.GetComponent<FallDown_script>().grid.Pos)
                    {
                        pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
                       
                        UnitySingleton<MainCamera_script>.Instance.OpenKey("Captin");
                    }

                    // When the cell's down flag is false while onDown is set, DelayToDown(1) is
                    // started.
                    if (!collision.gameObject.GetComponent<FallDown_script>().grid.down && onDown)
                    {
                        StartCoroutine(DelayToDown(1));
                    }

                    if (collision.gameObject.GetComponent<FallDown_script>().ToBeStone)
                    {
                        ToDie();

                    }
                }


                break;


        }

        // These name checks run for any tag, so a bullet clone or a "Kill" object always kills.
        if(collision.name=="Bullet(Clone)")
        {
            ToDie();
        }
        else if(collision.name=="Kill")
        {
            ToDie();
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {

        switch (collision.tag)
        {
            case "FallDown":
                if (collision.gameObject.GetComponent<FallDown_script>() != null)
                {
                    if (!collision.gameObject.GetComponent<FallDown_script>().grid.down && onDown)
                    {
                        StartCoroutine(DelayToDown(1));
                    }
                }


                break;
        }


        // Each physics step spent in an oil ElementTrigger refreshes oilTime to 1, so oil wears
        // off about a second after leaving it. GetComponentInParent must find an ElementPixScript
        // here.
        if (collision.name.Equals("ElementTrigger")
            && collision.GetComponentInParent<ElementPixScript>().type == ElementType.Oil)
        {
            onOil = true;
            oilTime = 1;
        }
    }

    private IEnumerator StopMove()
    {
        yield return new WaitForSeconds(0.5f);
        onMove = false;
    }

    public override void ToDie()
    {
        // Removing the captain keeps MainCamera_script's captinList free of dead captains.
        if (UnitySingleton<MainCamera_script>.Instance.captinList.Contains(this))
        {
            UnitySingleton<MainCamera_script>.Instance.captinList.Remove(this);
        }

        base.ToDie();
        // Base death handling runs first; the object itself is removed one second later.
        Destroy(gameObject, 1);
    }

    /// <summary>
    /// Both states accept both transitions. The idle state is kept in a field so OpenKey can set
    /// its openKey flag.
    /// </summary>
    private void MakeFSM()
    {

        idle = new EnemyCaptinIdleState();
        idle.AddTransition(Transition.EnemyCaptinStay, StateID.EnemyCaptinIdle);
        idle.AddTransition(Transition.EnemyCaptinMoving, StateID.EnemyCaptinMoving);
        chase = new EnemyCaptinMovingState();
        chase.AddTransition(Transition.EnemyCaptinStay, StateID.EnemyCaptinIdle);
        chase.AddTransition(Transition.EnemyCaptinMoving, StateID.EnemyCaptinMoving);

        fsm = new FSMSystem();
        fsm.AddState(idle);
        fsm.AddState(chase);

    }
    /// <summary>
    /// 水手變成冰塊狀態
    /// </summary>
    /// <param name="frozen"></param>
    protected override void Frozen(bool frozen)
    {
        base.Frozen(frozen);

        // Layer 19 while frozen and layer 9 otherwise, on top of what the base class does.
        if (frozen)
        {
            gameObject.layer = 19;
        }
        else
        {
            gameObject.layer = 9;
        }
    }

    public void OpenKey(string type = "default")
    {
        // While frozen, only "Key" calls count. Each one lowers frozenTime, and reaching zero
        // thaws the captain and flags movement. Any other type is ignored while frozen.
        if (inFrozen)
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
            // When not frozen, any call flags the idle state, which switches to moving on its next
            // Reason.
            idle.openKey = true;
        }
    }

}
