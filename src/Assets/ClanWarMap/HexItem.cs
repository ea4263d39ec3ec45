/*
 * Pairs a hex cell component, which sets its mesh renderer to a fixed sorting layer and order 3 at
 * start, with a plain model holding the cell's index, position and six corner vertices.
 */
using UnityEngine;

namespace Assets.ClanWarMap
{
    public class HexItem : MonoBehaviour
    {
        public HexItemModel model;
        public HexZone parent;

        public void Start()
        {
            var mr = GetComponent<MeshRenderer>();
            mr.sortingLayerID = -283704099;
            mr.sortingOrder = 3;
        }
    }

    public class HexItemModel
    {
        public PairInt index;
        public Vector3 position;
        public HexVertex[] vertexes = new HexVertex[6];


        /// <summary>
        /// Matches by reference only; slots not yet filled hold null, so passing null returns true.
        /// </summary>
        public bool ContainsVertex(HexVertex v)
        {
            foreach (var item in vertexes)
            {
                if (item == v)
                {
                    return true;
                }
            }
            return false;
        }
    }

}
