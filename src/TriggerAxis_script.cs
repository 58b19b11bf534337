/*
 * A trigger child of a key. While the key is still in place, every grid cell it overlaps is stored
 * in the key's grid_Scripts and the matching edge is closed. For the first two Dir values that is
 * the cell's left edge and its OnAGrid neighbour's right edge; otherwise it is the down edge. On
 * exit the edge reopens, except on stone cells or the cell holding a remembered wall. Then every
 * key is re-checked.
 */
using UnityEngine;

public class TriggerAxis_script : MonoBehaviour
{
    public Key_script Key_obj;
    /// <summary>
    /// The next free slot in Key_obj.grid_Scripts; it only grows, so that array must hold every
    /// cell the trigger enters.
    /// </summary>
    int index;

    // 墙的坐标本地值必须保持固定，才能实现墙挡位判定
    GameObject WallGridD;
    GameObject WallGridL;
    private void Awake()
    {
        // Always replaced by the parent's Key_script, whatever was set in the Inspector.
        Key_obj = transform.parent.GetComponent<Key_script>();
        index = 0;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Obsolete]
    private void OnMouseDown()
    {
        // Taps on the trigger area are passed to the key.
        Key_obj.OnMouseDown();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Key_obj.IsPullOut == false)
        {
            if (collision.tag == "Grid")
            {
                Key_obj.grid_Scripts[index] = collision.GetComponent<Grid_script>();
                Grid_script GridScript = collision.GetComponent<Grid_script>();
                if (Key_obj.Dir < 2)
                {
                    GridScript.left = false;
                    if (GridScript.OnAGrid != null)
                        GridScript.OnAGrid.right = false;
                }
                else
                    GridScript.down = false;
                index++;
            }
            // Keys and hazard walls pass this check, but only "wall_obj(Clone)" objects change the
            // remembered walls.
            if (collision.name == "wall_obj(Clone)" || collision.name == "Key_obj(Clone)" || collision.tag == "HazardWall")
            {
                if (collision.name == "wall_obj(Clone)")
                {
                    // Exact float comparison: local x 0 marks a down wall and -1.5 a left wall,
                    // and its parent is the cell that keeps its edge closed.
                    if (collision.transform.localPosition.x == 0)
                    {
                        WallGridD = collision.transform.parent.gameObject;
                    }
                    else if (collision.transform.localPosition.x == -1.5f)
                    {
                        WallGridL = collision.transform.parent.gameObject;
                    }
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Exit has no IsPullOut check, so cells also reopen after the key is pulled.
        if (collision.tag == "Grid")
        {
            Grid_script GridScript = collision.GetComponent<Grid_script>();
            if (GridScript.Element == MapPixType.Stone)
                return;
            if (Key_obj.Dir < 2)
            {
                if (WallGridL != GridScript.gameObject)
                {
                    GridScript.left = true;
                    if (GridScript.OnAGrid != null)
                        GridScript.OnAGrid.right = true;
                }
            }
            else
            {
                if (WallGridD != GridScript.gameObject)
                    GridScript.down = true;
            }
            // 判定执行顺序，确定障碍物的无边框边，有墙优先
            MainCamera_script.Instance.OpenKey("All");
        }
    }
}
