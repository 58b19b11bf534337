/*
 * Holds the movement and status flags that the characters share. DelayToDo turns one direction of
 * an A* path into a pending left, right or down step, DelayToDown clears a fall after a delay,
 * ToDie clears every movement flag, and Frozen stops the animation and tints the sprite. Within
 * this class the flags are only set and read; nothing here moves the transform.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 角色基類：移動、下落、冰凍、死亡
/// </summary>
public class BaseNPCControl : MonoBehaviour
{
    /// <summary>
    /// 所在網格的坐標
    /// </summary>
    protected Vector2 pos = new Vector2(-1, -1);

    protected bool onLeft;
    protected bool onRight;
    protected bool onDown;
    protected bool onMove;
    protected bool life = true;
    protected bool inFrozen;
    protected bool onOil;

    /// <summary>
    /// 一步的距離，一格寬3
    /// </summary>
    protected float moveDis = 3;
    protected float moveSpeed = 1;
    protected float moveTime;
    protected float oilTime;
    /// <summary>
    /// Frozen(true) resets this to 2 each time it runs, so freezing an already frozen character
    /// restarts the count.
    /// </summary>
    protected int frozenTime = 2;

    private bool firstSearch;

    public Vector2 Pos
    {
        set
        {
            pos = value;
        }

        get
        {
            return pos;
        }
    }

    public bool OnMove
    {
        set
        {
            onMove = value;
        }

        get
        {
            return onMove;
        }
    }

    public bool InFrozen
    {
        get
        {
            return inFrozen;
        }
    }

    public bool FirstSearch
    {
        set
        {
            firstSearch = value;
        }

        get
        {
            return firstSearch;
        }
    }

    public bool GetLeft() { return onLeft; }

    public bool GetRight() { return onRight; }

    public bool GetDown() { return onDown; }

    public bool GetLife() { return life; }

    /// <summary>
    /// 走A*路徑的一步
    /// 左右：每幀移動 moveDis * deltaTime * moveSpeed，直到moveTime用完，共移動一格
    /// (0.99秒 = 50個0.02秒或60個1/60秒，不多走一幀)
    /// 下：打開的地板由重力落下，落地後DelayToDown
    /// </summary>
    /// <param name="dir"></param>
    public void DelayToDo(SearchDirection dir)
    {
        switch (dir)
        {
            case SearchDirection.Left:
                moveTime = 0.99f;
                onLeft = true;
                break;

            case SearchDirection.Right:
                moveTime = 0.99f;
                onRight = true;
                break;

            case SearchDirection.Down:
                // Down sets no moveTime, so the fall lasts until DelayToDown clears onDown.
                onDown = true;
                break;
        }
    }

    /// <summary>
    /// 落地後延遲結束下落
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    protected IEnumerator DelayToDown(float time = 0.5f)
    {
        // With the default 0.5, onDown stays true for half a second after the coroutine starts.
        yield return new WaitForSeconds(time);
        onDown = false;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public virtual void ToDie()
    {
        // Only the movement flags and life change; inFrozen, pos and moveTime keep their values.
        life = false;
        onLeft = false;
        onRight = false;
        onDown = false;
        onMove = false;
    }

    /// <summary>
    /// 變成冰塊狀態
    /// </summary>
    /// <param name="frozen"></param>
    protected virtual void Frozen(bool frozen)
    {
        if (frozen)
        {
            // Animator speed 0 holds the current frame, and the blue tint (0, 0.5, 1) marks the
            // ice. inFrozen is not changed here.
            GetComponent<Animator>().speed = 0;
            GetComponent<SpriteRenderer>().color = new Color(0, 0.5f, 1);
            frozenTime = 2;
        }
        else
        {
            // Unfreezing resets speed to 1 and the colour to white, overwriting any other tint on
            // the sprite.
            GetComponent<Animator>().speed = 1;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }
    }
}
