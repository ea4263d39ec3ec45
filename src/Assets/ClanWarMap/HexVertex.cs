/*
 * Models one hex corner that adjacent cells share, and creates its scene object with a small
 * clickable collider. Each cell adds itself through AddHexItem. CompareHexItems then matches a
 * vertex to a given set of cells. GetNeighborhood walks a cell's six-slot vertex ring, and
 * IsBorder reads how many cells touch the corner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.ClanWarMap
{
    public class HexVertex
    {
        public HexItem parent;
        public HexVertexView view;
        public Vector3 position;
        public List<HexItem> sharedHexItems = new List<HexItem>();
        public int tempIndex = 0;
        /// <summary>
        /// Builds a child GameObject under the parent cell at the local position and links the view
        /// back to this model. The parent cell is recorded as the first sharing cell.
        /// </summary>
        public HexVertex(Vector3 position, String name, HexItem parent)
        {
            this.position = position;
            this.parent = parent;
            GameObject view = new GameObject(name);
            view.transform.parent = parent.transform;
            view.transform.localPosition = position;
            this.view = view.AddComponent<HexVertexView>();
            this.view.gameObject.layer = parent.gameObject.layer;
            this.view.model = this;
            sharedHexItems.Add(parent);

            var comp = view.AddComponent<CircleCollider2D>();
            // Radius scales with map unit length: a unitLength of 384 gives 384 × 0.1 / 384 = 0.1.
            comp.radius = ClanWarsMap.instance.unitLength * 0.1f*(1/384.0f);

        }

        public void AddHexItem(HexItem item)
        {
            sharedHexItems.Add(item);
        }

        ///<summary>
        ///to determine if container has exactly similar hexItems collections
        ///</summary>
        public bool CompareHexItems(List<HexItem> other)
        {
            if (sharedHexItems.Count != other.Count)
            {
                return false;
            }
            foreach (var item in other)
            {
                if (!sharedHexItems.Contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the previous and next vertices in the cell's ring, wrapping at both ends. At
        /// slot 0 of a six-slot ring, slots 5 and 1 are returned. The list is empty if the cell is
        /// not shared or this vertex is absent.
        /// </summary>
        public List<HexVertex> GetNeighborhood(HexItem item)
        {
            List<HexVertex> res = new List<HexVertex>();
            if (!sharedHexItems.Contains(item))
            {
                return res;
            }
            for (var i = 0; i < item.model.vertexes.Length; i++)
            {
                if (item.model.vertexes[i] == this)
                {
                    res.Add(item.model.vertexes[i - 1 >= 0 ? i - 1 : item.model.vertexes.Length - 1]);
                    res.Add(item.model.vertexes[(i + 1) % item.model.vertexes.Length]);
                }
            }
            return res;
        }

        /// <summary>
        /// An interior corner of a hex grid is shared by three cells, so two or fewer marks the
        /// map's edge.
        /// </summary>
        public bool IsBorder
        {
            get
            {
                return sharedHexItems.Count <= 2;
            }
        }
    }
}
