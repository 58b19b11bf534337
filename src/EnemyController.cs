/*
 * Controls a regular enemy, which may be a pirate, using an idle/moving FSM like the captain's.
 * FixedUpdate runs the current state's Reason then Act, and Update slides the body toward x minus
 * or plus moveDis until moveTime runs out, slowed by oil. A pirate plays "Hit" instead of dying
 * when struck by a weapon-holding player, or by a bomb while not frozen. That protection does not
 * cover bombs named "RoadBlock(Clone)" or "Kill". Other enemies die. When the moving state has no
 * steps left, finishing a left move calls OpenKey and entering a FallDown cell calls
 * MainCamera_script.OpenKey with "Enemy".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 
/// 此檔為相對照的控制腳本
/// </summary>
public class EnemyController : BaseNPCControl
{
    private FSMSystem fsm;
    private EnemyIdleState idle;
    private EnemyMovingState moving;
    private Animator enemyAnim;

    /// <summary>
    /// Public so it can be set from the inspector; IsPriate reads and writes the same field.
    /// </summary>
    public bool isPriate;

    public bool IsPriate
    {
        get
        {
            return isPriate;
        }

        set
        {
            isPriate = value;
        }
    }

    /// <summary>
    /// 設定獨特的表立而非直接呼叫，一律為警元化設計
    /// </summary>
    /// <param name="t">表立</param>
    public void SetTransition(Transition t)
    {
        // States call this with their own GameObject to change state.
        fsm.PerformTransition(t);
    }

    // Use this for initialization
    public void Start()
    {
        // Built in Start, which Unity runs before the first FixedUpdate that uses fsm.
        MakeFSM();

        enemyAnim = GetComponent<Animator>();
    }

    private void Update()
    {
        if (onLeft && life && !inFrozen)
        {
            // Example: moveDis 1, moveSpeed 1 and deltaTime 0.02 move x by 0.02 this frame, easing
            // toward the target.
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, transform.localPosition.x - moveDis, Time.deltaTime * moveSpeed), transform.localPosition.y);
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
                onLeft = false;

                // Only the left branch does this: once a left move ends with no steps left,
                // OpenKey asks for a new plan.
                if (moving.toDoStack.Count == 0)
                {
                    OpenKey();
                }
                
                
            }
        }
        else if (onRight && life && !inFrozen)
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

        // Expiry is checked before the decrement below, so normal speed returns on the frame after
        // oilTime reaches zero.
        if (oilTime <= 0 && onOil)
        {
            onOil = false;
            moveSpeed = 1;
        }

        if (onOil)
        {
            moveSpeed = 0.333f;
            oilTime -= Time.deltaTime;
        }
    }

    public void FixedUpdate()
    {
        fsm.CurrentState.Reason(gameObject);
        fsm.CurrentState.Act(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            
            case "Bomb":
                // A frozen pirate dies from a bomb, as does any pirate hit by a "RoadBlock(Clone)"
                // or "Kill" bomb.
                if (IsPriate && !inFrozen && !collision.collider.name.Equals("RoadBlock(Clone)") && !collision.collider.name.Equals("Kill"))
                {
                    enemyAnim.SetTrigger("Hit");                   
                }
                else
                {
                    ToDie();
                }
                break;
            case "Player":
                if (collision.gameObject.GetComponent<PlayerControl>().OnWeapon)
                {
                    if (!IsPriate)
                    {
                        // life is cleared before ToDie; a pirate only plays "Hit", even while
                        // frozen.
                        life = false;
                        ToDie();
                    }
                    else
                    {
                        enemyAnim.SetTrigger("Hit");               
                    }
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

    private IEnumerator StopMove()
    {
        yield return new WaitForSeconds(1.5f);
        if(!onDown&&!onRight&&!onLeft)
        {
            onMove = false; 
        }       
    }

    /// <summary>
    /// The idle state is kept in a field so OpenKey can flag it.
    /// </summary>
    private void MakeFSM()
    {

        idle = new EnemyIdleState();
        idle.AddTransition(Transition.EnemyStay, StateID.EnemyIdle);
        idle.AddTransition(Transition.EnemyMoving, StateID.EnemyMoving);

        moving = new EnemyMovingState();
        moving.AddTransition(Transition.EnemyStay, StateID.EnemyIdle);
        moving.AddTransition(Transition.EnemyMoving, StateID.EnemyMoving);

        fsm = new FSMSystem();
        fsm.AddState(idle);
        fsm.AddState(moving);

    }

    /// <summary>
    /// 怪物變成冰塊狀態
    /// </summary>
    /// <param name="frozen"></param>
    protected override void Frozen(bool frozen)
    {
        base.Frozen(frozen);

        // Layer 19 while frozen and layer 9 otherwise, on top of the base class handling.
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
        // While frozen, only "Key" calls count down frozenTime, and thawing at zero also flags the
        // idle state. When not frozen, any call flags it, and the idle state then switches to
        // moving.
        if(inFrozen)
        {
            if (type.Equals("Key"))
            {
                
             
                if (frozenTime > 0)
                {
                    frozenTime--;                    
                }
                if(frozenTime<=0)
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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Bomb":
                if (IsPriate && !inFrozen && !collision.name.Equals("RoadBlock(Clone)") && !collision.name.Equals("Kill"))
                {
                    // Requires an EnemyPriateWeapon on the first child. When its IsBack is true,
                    // localScale.x is negated to mirror the enemy before "Hit" plays.
                    if(transform.GetChild(0).GetComponent<EnemyPriateWeapon>().IsBack)
                    {
                        transform.localScale = new Vector3(transform.localScale.x*-1, transform.localScale.y,transform.localScale.z);                   
                    }

                    enemyAnim.SetTrigger("Hit");
                }
                else
                {
                    ToDie();
                }
                break;

            case "FallDown":
                if (collision.gameObject.GetComponent<FallDown_script>() != null)
                {
                    if (pos != collision.gameObject.GetComponent<FallDown_script>().grid.Pos)
                    {
                        // Pos follows the latest FallDown cell entered.
                        pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
                       
                    }

                    // Unlike the captain, this runs on every entry with no steps left, not only
                    // when the cell changes.
                    if (moving.toDoStack == null || moving.toDoStack.Count == 0)
                    {
                        UnitySingleton<MainCamera_script>.Instance.OpenKey("Enemy");
                    }

                    // A cell whose ToBeStone is set kills the enemy.
                    if (collision.gameObject.GetComponent<FallDown_script>().ToBeStone)
                    {
                        ToDie();

                    }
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
                    // When the cell's down flag is false while onDown is set, DelayToDown(1)
                    // starts.
                    if (!collision.gameObject.GetComponent<FallDown_script>().grid.down && onDown)
                    {
                        StartCoroutine(DelayToDown(1));
                    }
                }


                break;
        }


        // Each physics step in an oil ElementTrigger refreshes oilTime to 1, so the slowdown lasts
        // about a second after leaving.
        if (collision.name.Equals("ElementTrigger")
            && collision.GetComponentInParent<ElementPixScript>().type == ElementType.Oil)
        {

            onOil = true;
            oilTime = 1;
        }
    }

    public override void ToDie()
    {


        // Removing the enemy keeps MainCamera_script's enemyList free of dead enemies.
        if (UnitySingleton<MainCamera_script>.Instance.enemyList.Contains(this))
        {
            UnitySingleton<MainCamera_script>.Instance.enemyList.Remove(this);
        }

        base.ToDie();
        // The object is destroyed one second after base death handling.
        Destroy(gameObject, 1);
    }

    public void SearchAgain()
    {
        // Started by method name; after one second it calls OpenKey with the default type, which
        // does nothing while the enemy is frozen.
        StartCoroutine("DelaySearchAgain");
    }

    IEnumerator DelaySearchAgain()
    {
        yield return new WaitForSeconds(1);

        OpenKey();
    }
}
