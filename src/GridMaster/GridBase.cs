using System.Collections.Generic;
using UnityEngine;

namespace GridMaster
{
    /// <summary>
    /// The canteen's walking grid. Every cell is a Node whose worldObject is an inactive "x y"
    /// object on the Seat layer under WayGrid/Floors, carrying a Floor (walkability) and a
    /// BoxCollider2D (so a CanteenPoint learns its cell as it would from a trigger contact).
    /// Column 20 is the door: (20,0) is the exit on the street side and (20,2) the gate inside.
    /// The grid is rebuilt when the scene that held it is gone.
    /// </summary>
    public class GridBase
    {
        public const int sizeX = 41;
        public const int sizeY = 25;
        public const int sizeZ = 1;
        public const float cellSize = 0.5f;
        /// <summary>World position of node (0,0); node (20,y) stands on x = 0.</summary>
        public static readonly Vector3 origin = new Vector3(-10f, -3f, 0f);

        public Node[,,] grid;
        GameObject root;
        static GridBase instance;

        public static GridBase GetInstance()
        {
            if (instance == null || !instance.root)
            {
                instance = new GridBase();
                instance.Build();
                instance.Refresh();
            }
            return instance;
        }

        void Build()
        {
            root = new GameObject("WayGrid");
            GameObject floors = new GameObject("Floors");
            floors.transform.SetParent(root.transform);
            floors.SetActive(false);
            grid = new Node[sizeX, sizeY, sizeZ];
            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    GameObject cell = new GameObject(x + " " + y);
                    cell.layer = (int)EGridLayer.Seat;
                    cell.transform.SetParent(floors.transform);
                    cell.transform.position = WorldPosition(x, y);
                    cell.AddComponent<BoxCollider2D>().size = new Vector2(cellSize, cellSize);
                    Floor floor = cell.AddComponent<Floor>();
                    floor.x = x;
                    floor.y = y;
                    grid[x, y, 0] = new Node { x = x, y = y, z = 0, worldObject = cell, nodeType = Node.NodeType.ground };
                }
            }
        }

        public static Vector3 WorldPosition(int x, int y)
        {
            return origin + new Vector3(x * cellSize, y * cellSize, 0);
        }

        /// <summary>The node whose cell holds a world position, clamped to the grid's edge.</summary>
        public Node GetNode(Vector3 position)
        {
            int x = Mathf.Clamp((int)System.Math.Round((position.x - origin.x) / cellSize), 0, sizeX - 1);
            int y = Mathf.Clamp((int)System.Math.Round((position.y - origin.y) / cellSize), 0, sizeY - 1);
            return grid[x, y, 0];
        }

        /// <summary>
        /// Re-reads the scene: every Floor recomputes its walkability from the furniture, and every
        /// CanteenPoint is told the cell it stands on.
        /// </summary>
        public void Refresh()
        {
            foreach (Floor floor in root.transform.GetChild(0).GetComponentsInChildren<Floor>(true))
            {
                floor.Init();
            }
            foreach (CanteenPoint point in Object.FindObjectsOfType<CanteenPoint>())
            {
                Node node = GetNode(point.transform.position);
                point.OnTriggerEnter2D(node.worldObject.GetComponent<BoxCollider2D>());
            }
        }

        /// <summary>
        /// True when a piece of furniture in the canteen (CanteenPage's SceneFurnitures) covers the
        /// point with its BoxCollider2D. Floors and wallpapers are walked on.
        /// </summary>
        public bool IsBlocked(Vector3 point)
        {
            List<GameObject> furnitures = CustomerController.Instance.SceneFurnitures;
            if (furnitures == null)
            {
                return false;
            }
            for (int i = 0; i < furnitures.Count; i++)
            {
                GameObject item = furnitures[i];
                if (!item || !item.activeSelf || item.name == "Floor" || item.name == "Wallpaper")
                {
                    continue;
                }
                BoxCollider2D box = item.GetComponent<BoxCollider2D>();
                if (box == null)
                {
                    continue;
                }
                Vector3 scale = item.transform.localScale;
                float halfW = box.size.x * Mathf.Abs(scale.x) / 2f;
                float halfH = box.size.y * Mathf.Abs(scale.y) / 2f;
                Vector3 center = item.transform.position;
                if (Mathf.Abs(point.x - center.x) < halfW && Mathf.Abs(point.y - center.y) < halfH)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
