/*
 * A search step for AStar: the grid cell, the move that reached it, the node it came from, and H,
 * the Manhattan distance to the target set by Init.
 */
using UnityEngine;

public class SearchNode
{
    public Grid_script npc;
    public SearchDirection parentDir;
    public SearchNode parentNode;

    public float H;

    public SearchNode(Grid_script npc)
    {
        this.npc = npc;
    }
    
    public void Init(Vector2 targetPos)
    {
        // (-1, -1) marks an unset position, and H then stays 0. For target (5, 2) and cell (3, 4),
        // H is 2 + 2 = 4.
        if (npc.Pos != new Vector2(-1, -1))
        {
            float xS = Mathf.Abs(targetPos.x - npc.Pos.x);
            float yS = Mathf.Abs(targetPos.y - npc.Pos.y);
            this.H = xS + yS;
            return;
        }
        
        Debug.Log("坐标值未定义," + npc.Pos);
    }
}
