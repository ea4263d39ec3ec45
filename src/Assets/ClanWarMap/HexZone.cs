/*
 * Turns a list of grid cells into one drawable zone on the clan war map. When a mesh must be
 * built, InitZone creates a hex item for each cell. InitVertices and AddEdgeVertix then give each
 * item six corner vertices, sharing them with neighbouring items already placed. DrawZone merges
 * the items into one zone mesh, and FindBorders walks the border vertices into closed Line
 * outlines. Otherwise the zone reuses the mesh and border meshes stored on its view. The hexItems
 * grid is the shared state: AddEdgeVertix reads it to find neighbours, and DrawZone and
 * FindBorders iterate it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using Smooth.Slinq;
using UnityEngine;

namespace Assets.ClanWarMap
{
    public class HexZone
    {
        /// <summary>
        /// Component on the instantiated zone prefab; it points back to this model and may carry
        /// stored meshes that InitZone reuses.
        /// </summary>
        public HexZoneView view;
        /// <summary>
        /// Grid the size of the whole map, indexed [x, y] like map.hexMap; slots for cells outside
        /// this zone stay null, and every loop over it checks for that.
        /// </summary>
        private HexItem[,] hexItems;
        private ClanWarsMap map;
        public GameObject hexMesh;
        /// <summary>
        /// Object whose MeshFilter receives either the merged zone mesh or the view's stored mesh.
        /// </summary>
        private GameObject zoneMesh;
        private string name;
        /// <summary>
        /// Outline objects created by FindBorders, one for each closed border walk.
        /// </summary>
        private List<GameObject> bordersGo;

        /// <summary>
        /// Instantiates the zone prefab under the map, on the map's layer and at unit scale, and
        /// links view and model both ways. It then builds the zone at once, so map.hexItemPrefab,
        /// map.hexMap and the map's dimensions must already be set up.
        /// </summary>
        public HexZone(string name, ClanWarsMap map, List<PairInt> hexes, GameObject zonePrefab)
        {
            this.name = name;
            this.map = map;
            var zoneGo = zonePrefab.InstantiateInParent(map.transform);
            zoneGo.layer = map.gameObject.layer;
            zoneGo.transform.localScale = Vector3.one;
            view = zoneGo.GetComponent<HexZoneView>();
            zoneMesh = view.zoneMesh;
            view.model = this;
            hexMesh = map.hexItemPrefab;
            InitZone(hexes);
        }

        /// <summary>
        /// Chooses between building the zone from its cells and reusing the meshes stored on the
        /// view.
        /// </summary>
        public void InitZone(List<PairInt> hexes)
        {
            // Rebuilds whenever the view has no stored mesh or the map asks for mesh creation;
            // hexItems is allocated and filled only in this branch.
            if (view.mesh == null || map.IsCreateMesh)
            {
                hexItems = new HexItem[map.rowCount, map.colCount];
                foreach (var pair in hexes)
                {
                    // Each cell gets its own item under the view, placed at the map cell's
                    // position and named by its coordinates, so cell (3, 5) becomes "Item(3,5)".
                    var hexItemGo = hexMesh.InstantiateInParent(view.transform);
                    hexItemGo.layer = view.gameObject.layer;
                    hexItemGo.transform.localScale = Vector3.one;
                    hexItemGo.transform.localPosition = map.hexMap[pair.x, pair.y].position;
                    var hexItem = hexItemGo.GetComponent<HexItem>();
                    hexItemGo.GetComponent<HexItem>().model = map.hexMap[pair.x, pair.y];
                    hexItemGo.name = string.Format("Item({0},{1})", pair.x, pair.y);

                    // Corners are assigned before the item is stored in hexItems, so an item can
                    // only reuse vertices of neighbours that came earlier in the list. Of two
                    // touching items, the first creates the shared corners and the later one
                    // adopts them.
                    InitVertices(hexItem, hexItemGo.transform.localPosition, map.unitLength);
                    hexItems[pair.x, pair.y] = hexItem;
                    hexItem.parent = this;
                }

                // Both passes read the completed hexItems grid, so they run only after every cell
                // has been placed.
                DrawZone();
                FindBorders();
            }
            else
            {
                // Reuse path: the stored zone mesh goes straight onto zoneMesh, and one border
                // prefab is created for each stored border mesh, named "Border 0", "Border 1" and
                // so on, as FindBorders names its outlines. No hex items are created here.
                zoneMesh.GetComponent<MeshFilter>().mesh = view.mesh;
                var i = 0;
                foreach (var item2 in view.borderMeshes)
                {
                    var borderGo = map.borderPrefab.InstantiateInParent(view.transform);
                    borderGo.name = "Border " + i++;
                    borderGo.GetComponent<MeshFilter>().mesh = item2;
                    borderGo.transform.localScale = Vector3.one;

                }
            }
        }

     

        /// <summary>
        /// True when (x, y) lies outside [0, dim1) × [0, dim2). Callers use it to avoid indexing
        /// hexItems past the map edge, where an offset such as (-1, 0) from cell (0, 4) gives x =
        /// -1.
        /// </summary>
        bool IsInvalidRange(int x, int y, int dim1, int dim2)
        {
            if (x < 0 || y < 0 || x >= dim1 || y >= dim2)
                return true;
            return false;
        }
        /// <summary>
        /// Gives an item its six corner vertices, each either borrowed from a neighbour placed
        /// earlier or newly created relative to the item's own centre.
        /// </summary>
        void InitVertices(HexItem item, Vector3 position, float s)
        {
            // N is how far the left and right points reach beyond the top edge, widened by a fixed
            // 20 units; P is the half height. With s = 100, N = 70 and P ≈ 86.6, so the corners
            // span x from -120 to 120 and y from -86.6 to 86.6.
            var N = s * Mathf.Sin(Mathf.Deg2Rad * 30) + 20;
            var P = s * Mathf.Cos(Mathf.Deg2Rad * 30);
            var R = s + 2 * N;
            var S = 2 * P;

            // Corners run clockwise from the left point: 0 left, 1 upper left, 2 upper right, 3
            // right, 4 lower right, 5 lower left. DrawZone's triangles depend on this order.
            var pos = new[]
			{
				new Vector2(-s/2 - N, 0),
				new Vector2(-s/2, P),
				new Vector2(s/2, P),
				new Vector2(s/2 + N, 0),
				new Vector2(s/2,-P),
				new Vector2(-s/2, -P),
			};


            // The neighbour offsets depend on whether y is odd, because the set of neighbours
            // differs between odd and even y. Each call names the two neighbours touching a corner
            // and that corner's index in each. On an odd y, corner 0 comes from (x, y-1) as its
            // corner 2 or from (x+1, y-1) as its corner 4.
            if (item.model.index.y % 2 == 1)
            {
                AddEdgeVertix(item, 0, pos[0], new PairInt(0, -1), new PairInt(1, -1), 2, 4);
                AddEdgeVertix(item, 1, pos[1], new PairInt(1, -1), new PairInt(1, 0), 3, 5);
                AddEdgeVertix(item, 2, pos[2], new PairInt(1, 0), new PairInt(1, 1), 4, 0);
                AddEdgeVertix(item, 3, pos[3], new PairInt(1, 1), new PairInt(0, 1), 5, 1);
                AddEdgeVertix(item, 4, pos[4], new PairInt(0, 1), new PairInt(-1, 0), 0, 2);
                AddEdgeVertix(item, 5, pos[5], new PairInt(-1, 0), new PairInt(0, -1), 1, 3);
            }
            else
            {
                AddEdgeVertix(item, 0, pos[0], new PairInt(-1, -1), new PairInt(0, -1), 2, 4);
                AddEdgeVertix(item, 1, pos[1], new PairInt(0, -1), new PairInt(1, 0), 3, 5);
                AddEdgeVertix(item, 2, pos[2], new PairInt(1, 0), new PairInt(0, 1), 4, 0);
                AddEdgeVertix(item, 3, pos[3], new PairInt(0, 1), new PairInt(-1, 1), 5, 1);
                AddEdgeVertix(item, 4, pos[4], new PairInt(-1, 1), new PairInt(-1, 0), 0, 2);
                AddEdgeVertix(item, 5, pos[5], new PairInt(-1, 0), new PairInt(-1, -1), 1, 3);
            }

        }

        /// <summary>
        /// Fills one corner slot only if it is still empty. It first tries near1 and that
        /// neighbour's corner nearVert1, then near2 and nearVert2. Only when neither neighbour is
        /// in the grid with that corner set does it create a new HexVertex owned by this item.
        /// </summary>
        private void AddEdgeVertix(HexItem item, int index, Vector3 position, PairInt near1, PairInt near2, int nearVert1, int nearVert2)
        {
            if (item.model.vertexes[index] == null)
            {
                var x = item.model.index.x + near1.x;
                var y = item.model.index.y + near1.y;
                var itm = IsInvalidRange(x, y, map.rowCount, map.colCount) ? null : hexItems[x, y];

                if (itm != null && itm.model.vertexes[nearVert1] != null)
                {
                    // The same HexVertex instance now sits in both items' arrays, and AddHexItem
                    // registers this item with it; FindBorders later reads these sharers through
                    // sharedHexItems.
                    item.model.vertexes[index] = itm.model.vertexes[nearVert1];
                    item.model.vertexes[index].AddHexItem(item);
                }
                else
                {
                    x = item.model.index.x + near2.x;
                    y = item.model.index.y + near2.y;
                    var itm2 = IsInvalidRange(x, y, map.rowCount, map.colCount) ? null : hexItems[x, y];

                    if (itm2 != null && itm2.model.vertexes[nearVert2] != null)
                    {
                        item.model.vertexes[index] = itm2.model.vertexes[nearVert2];
                        item.model.vertexes[index].AddHexItem(item);
                    }
                    else
                    {
                        // The new vertex's position is relative to this item's centre, and its
                        // name is the corner index as a string.
                        item.model.vertexes[index] = new HexVertex(position, index.ToString(), item);
                    }
                }

            }
        }

        /// <summary>
        /// Merges all zone items into one mesh so the zone draws as a single object, with each
        /// shared corner appearing once.
        /// </summary>
        private void DrawZone()
        {
            var mesh = new Mesh();

            // Maps each distinct HexVertex to its index in verts; shared corners are the same
            // instance, so the dictionary collapses them.
            var dic = new Dictionary<HexVertex, int>();

            var verts = new List<Vector3>();
            var i = 0;
            foreach (var hextItem in hexItems)
            {
                if (hextItem != null)
                {
                    foreach (var hexVert in hextItem.model.vertexes)
                    {
                        if (!dic.ContainsKey(hexVert))
                        {
                            // tempIndex stores the mesh index on the vertex itself as well.
                            hexVert.tempIndex = i;
                            dic.Add(hexVert, i++);
                            // Zone-space position is the corner offset plus the map position of
                            // the item that owns the vertex.
                            verts.Add(new Vector3(hexVert.position.x + hexVert.parent.model.position.x,
                                                    hexVert.position.y + hexVert.parent.model.position.y));
                        }
                    }
                }
            }

            // Four triangles per hexagon cover it, (0,5,1), (1,4,5), (4,1,2) and (3,4,2), using
            // the corner order set in InitVertices; a single-cell zone gives 6 vertices and 12
            // indices.
            var tris = new List<int>();
            foreach (var itm in hexItems)
            {
                if (itm != null)
                {
                    tris.Add(dic[itm.model.vertexes[0]]);
                    tris.Add(dic[itm.model.vertexes[5]]);
                    tris.Add(dic[itm.model.vertexes[1]]);

                    tris.Add(dic[itm.model.vertexes[1]]);
                    tris.Add(dic[itm.model.vertexes[4]]);
                    tris.Add(dic[itm.model.vertexes[5]]);

                    tris.Add(dic[itm.model.vertexes[4]]);
                    tris.Add(dic[itm.model.vertexes[1]]);
                    tris.Add(dic[itm.model.vertexes[2]]);

                    tris.Add(dic[itm.model.vertexes[3]]);
                    tris.Add(dic[itm.model.vertexes[4]]);
                    tris.Add(dic[itm.model.vertexes[2]]);
                }
            }

            // Every UV is (1, 1), so the whole zone samples a single texture point.
            var uvs = new Vector2[dic.Count];
            for (var u = 0; u < uvs.Length; u++)
                uvs[u] = Vector2.one;

            mesh.vertices = verts.ToArray();
            mesh.uv = uvs;
            mesh.triangles = tris.ToArray();
            // Bounds are recomputed so culling uses the new vertex extent.
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            zoneMesh.GetComponent<MeshFilter>().mesh = mesh;

        }

        /// <summary>
        /// Builds a standalone hexagon with the same dimensions as InitVertices. Its corner array
        /// places InitVertices' corners 1 and 4 at swapped positions, and the triangle list indexes
        /// this local order.
        /// </summary>
        Mesh GenerateHex(float s)
        {
            var N = s * Mathf.Sin(Mathf.Deg2Rad * 30) + 20;
            var P = s * Mathf.Cos(Mathf.Deg2Rad * 30);
            var R = s + 2 * N;
            var S = 2 * P;

            var mesh = new Mesh();

            var pos = new[]
			{
				new Vector2(-s/2 - N, 0),
				new Vector2(s/2, -P),
				new Vector2(s/2, P),
				new Vector2(s/2 + N, 0),
				new Vector2(-s/2,P),
				new Vector2(-s/2,-P),
			};

            var verts = new Vector3[pos.Length];
            for (var i = 0; i < verts.Length; i++)
                verts[i] = new Vector3(pos[i].x, pos[i].y, 0);

            var uvs = new Vector2[verts.Length];
            for (var u = 0; u < uvs.Length; u++)
                uvs[u] = Vector2.one;

            var tris = new[]
			{
				0,5,4,
				1,4,5,
				4,1,2,
				3,1,2
			};

            mesh.vertices = verts;
            mesh.uv = uvs;
            mesh.triangles = tris;
            return mesh;

        }

        /// <summary>
        /// Traces the zone's outline. It gathers every distinct border vertex, then repeatedly
        /// starts at the first unused one and walks from border vertex to border vertex, drawing
        /// each walk as a closed Line.
        /// </summary>
        void FindBorders()
        {
            bordersGo = new List<GameObject>();
            var borderVerts = new List<HexVertex>();

            foreach (var hexItem in hexItems)
            {
                if (hexItem != null)
                {
                    foreach (var vert in hexItem.model.vertexes)
                    {
                        // The Contains check keeps each shared vertex once, although it appears in
                        // several items' arrays.
                        if (vert.IsBorder && !borderVerts.Contains(vert))
                            borderVerts.Add(vert);
                    }
                }
            }

            int i = 0;
            // Every pass removes at least its start vertex from borderVerts, so the loop ends;
            // more than one outline arises when a walk cannot reach all remaining border vertices.
            while (borderVerts.Count > 0)
            {
                var borderGo = map.borderPrefab.InstantiateInParent(view.transform);
                borderGo.name = "Border " + i++;
                var line = borderGo.GetComponent<Line>();
                borderGo.transform.localScale = Vector3.one;


                var visitedVerts = new HashSet<HexVertex>();
                var visitedPositions = new List<Vector2>();
                var visitedVertsGo = new List<HexVertex>();

                visitedVerts.Add(borderVerts[0]);
                visitedVertsGo.Add(borderVerts[0]);

                var current = borderVerts[0];

                borderVerts.RemoveAt(0);

                // Points are in zone space: the owner item's local position plus the corner
                // offset. InitZone set that local position from the same map cell that serves as
                // the item's model.
                visitedPositions.Add(new Vector2(current.parent.transform.localPosition.x + current.position.x, current.parent.transform.localPosition.y + current.position.y));

                var hasNext = true;


                while (hasNext)
                {
                    hasNext = false;

                    HexVertex next = null;
                    var neigthboors = new List<HexVertex>();

                    // Candidates are unvisited border vertices next to current within any item
                    // that shares current.
                    foreach (var item in current.sharedHexItems)
                    {
                        foreach (var vert in current.GetNeighborhood(item))
                            if (vert.IsBorder && !visitedVerts.Contains(vert))
                            {
                                // When current is shared by more than one item, a candidate whose
                                // set of sharing items compares equal to current's is excluded.
                                if (current.CompareHexItems(vert.sharedHexItems) && current.sharedHexItems.Count > 1)
                                    continue;
                                hasNext = true;
                                neigthboors.Add(vert);
                            }
                    }

                    // Among the candidates, the one shared by the fewest items is taken next.
                    var b1 = neigthboors.Slinq().OrderBy(t => t.sharedHexItems.Count).ToList();

                    // With no candidate, next stays null and hasNext is false, which ends this
                    // walk.
                    if (b1.Count() != 0)
                    {
                        next = b1[0];
                    }

                    if (next != null)
                    {
                        visitedPositions.Add(new Vector2(next.parent.transform.localPosition.x + next.position.x, next.parent.transform.localPosition.y + next.position.y));
                        visitedVerts.Add(next);
                        visitedVertsGo.Add(next);
                        current = next;
                        // The chosen vertex also leaves the pool, so no later outline starts from
                        // it or repeats it.
                        borderVerts.Remove(next);
                    }
                }

                // One extra slot closes the loop, with the last point repeating the first; a walk
                // of 6 vertices gives a line of 7 points, and index 6 holds the start.
                line.SetVertexCount(visitedVertsGo.Count + 1);

                var j = 0;
                line.SetPosition(visitedVertsGo.Count, visitedPositions[0]);

                foreach (var vert in visitedPositions)
                {
                    line.SetPosition(j++, vert);
                }

                line.Draw();
                bordersGo.Add(line.gameObject);
            }
        }
    }
}
