/*
 * Searches a grid of Grid_script cells for a route from the self cell to the target cell and
 * returns the moves as a stack of SearchDirection values. Expansion only goes down, right or left.
 * A cell that allows down adds only its lower neighbour; otherwise its right and left neighbours
 * are added, minus the one that would reverse the step that reached the cell. Each round takes the
 * open node with the smallest H, the Manhattan distance set by SearchNode.Init, with no
 * path-length term. A found target is traced back through parentNode links, and openList and
 * closeList are emptied on every return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AStar
{
    public Dictionary<Vector2, Grid_script> mapDic = new Dictionary<Vector2, Grid_script>();

    //开启列表
    public List<SearchNode> openList = new List<SearchNode>();
    //关闭列表
    public List<SearchNode> closeList = new List<SearchNode>();

    public Stack<SearchDirection> toDoStack = new Stack<SearchDirection>();

    private SearchNode self;
    private SearchNode target;

    /// <summary>
    /// Takes the two nodes and the cell dictionary; the self node put into openList here is removed
    /// again when StartAI clears the list.
    /// </summary>
    public AStar(SearchNode self, SearchNode target,Dictionary<Vector2,Grid_script> mapDic)
    {
        this.self = self;
        this.target = target;
        this.mapDic = mapDic;
        openList.Add(self);
    }

    public Stack<SearchDirection> StartAI()
    {
        openList.Clear();
        // Path tracing stops at the first node with no parent, so the start must have none or the
        // walk would run into nodes from an earlier search.
        self.parentNode = null;
        openList.Add(self);
        if (self.npc.right || self.npc.left || self.npc.down) // 能走
        {
            // Down wins over sideways: when the start can go down, its right and left neighbours
            // are not queued at all.
            if (self.npc.down)
            {
                SearchNode downPix = new SearchNode(MainCamera_script.Instance.getDownPix(self.npc));
                downPix.Init(target.npc.Pos);
                downPix.parentNode = self;
                downPix.parentDir = SearchDirection.Down;
                openList.Add(downPix);
            }
            else
            {
                if (self.npc.right)
                {
                    SearchNode rightPix = new SearchNode(MainCamera_script.Instance.getRightPix(self.npc));
                    rightPix.Init(target.npc.Pos);
                    rightPix.parentDir = SearchDirection.Right;
                    rightPix.parentNode = self;
                    openList.Add(rightPix);
                }
                if (self.npc.left)
                {
                    SearchNode leftPix = new SearchNode(MainCamera_script.Instance.getLeftPix(self.npc));
                    leftPix.Init(target.npc.Pos);
                    leftPix.parentNode = self;
                    leftPix.parentDir = SearchDirection.Left;
                    openList.Add(leftPix);
                }
            }
            // The start is moved out before the loop so it can't be picked as the minimum again.
            closeList.Add(self);
            openList.Remove(self);

            while (openList.Count > 0)
            {
                float H = openList[0].H;
                SearchNode minHNode = openList[0];

                foreach (SearchNode node in openList)
                {
                    // Strict less-than keeps the earliest node on ties: with H values 3, 2, 2 the
                    // node at index 1 is chosen.
                    if (node.H < H)
                    {
                        H = node.H;
                        minHNode = node;
                    }
                }

                openList.Remove(minHNode);
                closeList.Add(minHNode);
                // Arrival is decided by position equality, not by node identity, since every
                // neighbour is a fresh SearchNode.
                if (minHNode.npc.Pos == target.npc.Pos)
                {
                    SearchNode temp = minHNode;
                    // Each node pushes the move that reached it; for start, Right, Down, target
                    // the pushes are Down then Right, so Pop gives Right first.
                    while (temp.parentNode != null)
                    {
                        toDoStack.Push(temp.parentDir);
                        temp = temp.parentNode;
                    }
                    closeList.Clear();
                    openList.Clear();
                    return toDoStack;
                }
                else
                {
                    if (minHNode.npc.right || minHNode.npc.left || minHNode.npc.down)  //判断四周能不能走
                    {

                        if (minHNode.npc.down)
                        {
                            SearchNode downPix = new SearchNode(MainCamera_script.Instance.getDownPix(minHNode.npc));
                            downPix.Init(target.npc.Pos);
                            downPix.parentDir = SearchDirection.Down;
                            downPix.parentNode = minHNode;
                            openList.Add(downPix);
                        }
                        else
                        {
                            // Skipping right when the node was reached by moving left keeps the
                            // search from stepping straight back into the cell it came from; the
                            // left check below mirrors this.
                            if (minHNode.npc.right && minHNode.parentDir != SearchDirection.Left)
                            {
                                SearchNode rightPix = new SearchNode(MainCamera_script.Instance.getRightPix(minHNode.npc));
                                rightPix.Init(target.npc.Pos);
                                rightPix.parentDir = SearchDirection.Right;
                                rightPix.parentNode = minHNode;
                                openList.Add(rightPix);
                            }
                            if (minHNode.npc.left && minHNode.parentDir != SearchDirection.Right)
                            {
                                SearchNode leftPix = new SearchNode(MainCamera_script.Instance.getLeftPix(minHNode.npc));
                                leftPix.Init(target.npc.Pos);
                                leftPix.parentDir = SearchDirection.Left;
                                leftPix.parentNode = minHNode;
                                openList.Add(leftPix);
                            }
                        }

                    }
                }
            }
        }
        // Reached when the start cell has no open direction or the open list runs dry without
        // hitting the target.
        closeList.Clear();
        openList.Clear();
        return null;
    }

}
