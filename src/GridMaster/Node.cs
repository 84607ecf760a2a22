/*
 * One grid cell: integer coordinates, a walkable flag that starts true, a scene object, a link to
 * another Node, and two costs.
 */
using UnityEngine;
using HGUI;
using Debug = UnityEngine.Debug;

namespace GridMaster
{
    public class Node
    {
        public enum NodeType
        {
            ground,
            air,
        }

        public int x;
        public int y;
        public int z;
        public float hCost;
        public float gCost;

        /// <summary>
        /// Recomputed on every read, so gCost 3 plus hCost 4 gives 7.
        /// </summary>
        public float fCost
        {
            get
            {
                return gCost + hCost;
            }
        }

        public bool isWalkable = true;
        public Node parentNode;
        public GameObject worldObject;
        public NodeType nodeType;
    }
}
