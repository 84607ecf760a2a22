/*
 * Finds a shortest grid path with A* on the shared GridBase nodes. It moves within one z layer to
 * the eight neighbours, and a straight step costs 1 while a diagonal step costs 1.4142.
 * RequestPathfind runs FindPath synchronously and calls the callback before it returns. The search
 * state (gCost, hCost, parentNode) is kept on the Node objects themselves, so each search first
 * resets the whole grid. Passable lets the target through even when it is not walkable, and Get
 * turns out-of-range coordinates into null, which Passable rejects.
 */
using System;
using System.Collections.Generic;
using GridMaster;

namespace Pathfinding
{
    /// <summary>
    /// A* over the walkable nodes of GridBase, eight neighbours without cutting corners. The path
    /// handed to the callback runs from the step after start to the target (just the target when
    /// start is the target) and is empty when the target cannot be reached. The target itself may
    /// stand on a blocked cell: points beside furniture often do.
    /// </summary>
    public class PathfindMaster
    {
        static PathfindMaster instance;
        public static PathfindMaster GetInstance()
        {
            if (instance == null)
            {
                instance = new PathfindMaster();
            }
            return instance;
        }

        public void RequestPathfind(Node start, Node target, Action<List<Node>> callback)
        {
            List<Node> path = FindPath(start, target);
            callback?.Invoke(path);
        }

        public List<Node> FindPath(Node start, Node target)
        {
            List<Node> path = new List<Node>();
            if (start == null || target == null)
            {
                return path;
            }
            if (start == target)
            {
                path.Add(target);
                return path;
            }
            // The reset covers every node of every layer, not only the ones this search will
            // reach, because earlier searches leave their costs on the nodes.
            Node[,,] grid = GridBase.GetInstance().grid;
            foreach (Node n in grid)
            {
                n.gCost = float.MaxValue;
                n.hCost = 0;
                n.parentNode = null;
            }
            List<Node> open = new List<Node>();
            HashSet<Node> closed = new HashSet<Node>();
            start.gCost = 0;
            start.hCost = Heuristic(start, target);
            open.Add(start);
            while (open.Count > 0)
            {
                // The open list is a plain List, so picking the next node is a linear scan. The
                // lowest fCost wins, and a tie goes to the node with the smaller hCost.
                Node current = open[0];
                for (int i = 1; i < open.Count; i++)
                {
                    if (open[i].fCost < current.fCost || (open[i].fCost == current.fCost && open[i].hCost < current.hCost))
                    {
                        current = open[i];
                    }
                }
                if (current == target)
                {
                    // Walks the parent links back from the target and stops before start, so start
                    // is left out. Reversing then puts the first step at index 0.
                    for (Node n = target; n != start; n = n.parentNode)
                    {
                        path.Add(n);
                    }
                    path.Reverse();
                    return path;
                }
                open.Remove(current);
                closed.Add(current);
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        if (dx == 0 && dy == 0)
                        {
                            continue;
                        }
                        // Only x and y change; z stays on the current node's layer.
                        Node next = Get(grid, current.x + dx, current.y + dy, current.z);
                        if (next == null || closed.Contains(next) || !Passable(next, target))
                        {
                            continue;
                        }
                        // A diagonal step needs both side cells free, so no corner of furniture is cut.
                        if (dx != 0 && dy != 0 && (!Passable(Get(grid, current.x + dx, current.y, current.z), target) || !Passable(Get(grid, current.x, current.y + dy, current.z), target)))
                        {
                            continue;
                        }
                        float g = current.gCost + (dx != 0 && dy != 0 ? 1.4142f : 1f);
                        // Unreached nodes still hold float.MaxValue, so any first arrival is
                        // accepted. A later arrival replaces the parent only with a strictly
                        // cheaper g.
                        if (g < next.gCost)
                        {
                            next.gCost = g;
                            next.hCost = Heuristic(next, target);
                            next.parentNode = current;
                            if (!open.Contains(next))
                            {
                                open.Add(next);
                            }
                        }
                    }
                }
            }
            return path;
        }

        static bool Passable(Node n, Node target)
        {
            return n != null && (n.isWalkable || n == target);
        }

        static Node Get(Node[,,] grid, int x, int y, int z)
        {
            if (x < 0 || y < 0 || z < 0 || x >= grid.GetLength(0) || y >= grid.GetLength(1) || z >= grid.GetLength(2))
            {
                return null;
            }
            return grid[x, y, z];
        }

        static float Heuristic(Node a, Node b)
        {
            int dx = Math.Abs(a.x - b.x);
            int dy = Math.Abs(a.y - b.y);
            // Octile distance: dx 3 and dy 1 give 1 diagonal step (1.4142) plus 2 straight steps,
            // 3.4142 in total.
            return Math.Min(dx, dy) * 1.4142f + Math.Abs(dx - dy);
        }
    }
}
