/*
 * Builds a flat ribbon mesh along a 2D polyline. Callers set the point count with SetVertexCount,
 * fill the points with SetPosition, then call Draw. Draw sizes the vertex, UV, triangle and normal
 * arrays and hands off to UpdateMesh to place the vertices. UpdateMesh runs again on every
 * FixedUpdate and calls Draw again whenever the input count or smooth no longer matches the
 * allocated arrays. With smooth above 1, the inputs are first resampled along a Catmull-Rom
 * spline.
 */
using UnityEngine;


public class Line : MonoBehaviour {
 
    // this script should also be attached to a MeshRenderer. The Thick Line part.
 
 
    // public
    public Vector2[] inputs; // input points
    /// <summary>
    /// Receives the generated mesh near the end of Draw, so it must be assigned before Draw is
    /// called.
    /// </summary>
    public MeshFilter meshFilter; // the thick line mesh filter
 
 
    // private
    private Vector2[] points; // smooth points if needed
    /// <summary>
    /// Reused across Draw calls and cleared rather than replaced.
    /// </summary>
    private Mesh mesh;
    // mesh data
    private Vector3[] vertices;
    private Vector2[] uv;
    private int[] triangles;
    private Vector3[] normals;
    // number
    private int i;
    private int prevPointCount;
 
    public float thickStart = 0.1f; // Start thick
    public float thickEnd = 0.1f; // End thick
    /// <summary>
    /// Number of output points for each input segment; Draw raises values below 1 to 1. With 3
    /// inputs and smooth 4, the line has (3 - 1) * 4 + 1 = 9 points.
    /// </summary>
    public int smooth = 1; // smooth resample rate, >1 is smoother
    public bool autoUpdate = true; // change points during runtime?
    /// <summary>
    /// Input count and resampled point count as of the last Draw; both are -1 until Draw first
    /// runs.
    /// </summary>
    private int prevPointCountReal = -1;
    private int pointCount = -1;
 

 
   
 
 
    // set the count of points
    public void SetVertexCount(int count)
    {
        // Discards any earlier points, so every index must be set again through SetPosition.
        inputs = new Vector2[count];
    }
 
    // set a target point
    public void SetPosition(int index, Vector3 pos)
    {
        // The z component is dropped when the point is stored as a Vector2.
        inputs[index] = pos;
    }
 
    // draw the line mesh
    public void Draw()
    {
		// The renderer's sorting layer and order are set on every Draw, overriding values set on
		// the component.
		var mr = GetComponent<MeshRenderer>();
		mr.sortingLayerID = -283704099;
		mr.sortingOrder = 4;

        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.name = "line";
        }
        else
        {
            mesh.Clear();
        }
        // init count
        prevPointCountReal = inputs.Length;
        if (smooth < 1)
        {
            smooth = 1;
        }
        // Resampled count: each of the n - 1 input segments contributes smooth points, plus the
        // final point.
        pointCount = (prevPointCountReal - 1) * smooth + 1;
        // init points
        if (smooth != 1)
        {
            points = new Vector2[pointCount];
        }
        // draw a zero mesh
        if (prevPointCountReal < 2)
        {
            return;
        }
        // For n = pointCount: four vertices per segment quad, (n - 1) * 4, then one joint vertex
        // at each interior point, n - 2, for 5n - 6 in all. With n = 3 that is 8 + 1 = 9.
        vertices = new Vector3[5 * pointCount - 6];
        uv = new Vector2[5 * pointCount - 6];
        for (i = 0; i < pointCount - 1; i++)
        {
            // V runs along the line as i / n, and U is 0 on one side and 1 on the other; joint
            // vertices get U 0.5.
            uv[i * 4] = new Vector2(0, i * 1f / pointCount);
            uv[i * 4 + 1] = new Vector2(1, i * 1f / pointCount);
            uv[i * 4 + 2] = new Vector2(0, (i + 1) * 1f / pointCount);
            uv[i * 4 + 3] = new Vector2(1, (i + 1) * 1f / pointCount);
        }
        for (i = 1; i < pointCount - 1; i++)
        {
            uv[(pointCount - 1) * 4 + i - 1] = new Vector2(0.5f, i * 1f / pointCount);
        }
        // Two triangles per segment quad and two per joint give (n - 1) * 6 + (n - 2) * 6 = 12n -
        // 18 indices; with n = 3 that is 18.
        triangles = new int[12 * pointCount - 18];
        for (i = 0; i < pointCount - 1; i++)
        {
            triangles[i * 6] = i * 4;
            triangles[i * 6 + 1] = i * 4 + 2;
            triangles[i * 6 + 2] = i * 4 + 1;
            triangles[i * 6 + 3] = i * 4 + 1;
            triangles[i * 6 + 4] = i * 4 + 2;
            triangles[i * 6 + 5] = i * 4 + 3;
        }
        for (i = 0; i < pointCount - 2; i++)
        {
            // Joint triangles fill the wedge at a bend. One joins the end of segment i and the
            // start of segment i + 1 on the first side with the joint vertex at their shared
            // point, and the other does the same on the second side.
            triangles[(pointCount - 1) * 6 + i * 6] = i * 4 + 2;
            triangles[(pointCount - 1) * 6 + i * 6 + 1] = i * 4 + 4;
            triangles[(pointCount - 1) * 6 + i * 6 + 2] = (pointCount - 1) * 4 + i;
            triangles[(pointCount - 1) * 6 + i * 6 + 3] = i * 4 + 5;
            triangles[(pointCount - 1) * 6 + i * 6 + 4] = i * 4 + 3;
            triangles[(pointCount - 1) * 6 + i * 6 + 5] = (pointCount - 1) * 4 + i;
        }
        normals = new Vector3[5 * pointCount - 6];
        for (i = 0; i < 5 * pointCount - 6; i++)
        {
            // All normals face negative z.
            normals[i] = - Vector3.forward;
        }
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.normals = normals;
        // update
        meshFilter.mesh = mesh;
        UpdateMesh();
    }
 
    public void UpdateMesh()
    {
        // Reallocates when inputs were resized or smooth changed since the last Draw; right after
        // Draw the counts match, so this does not recurse further.
        if (pointCount != ((inputs.Length - 1) * smooth + 1))
        {
            Draw();
        }
        if (prevPointCountReal < 2)
        {
            return;
        }
        // update vertices
        if (smooth == 1)
        {
            for (i = 0; i < pointCount - 1; i++)
            {
                // Each side is offset by half the thickness along (-dy, dx), perpendicular to the
                // segment direction. For a segment from (0,0) to (2,0) with thickness 0.1, the
                // quad corners are (0,0.05), (0,-0.05), (2,0.05) and (2,-0.05).
                Vector3 moveDir = (inputs[i + 1] - inputs[i]).normalized;
                // Thickness tapers linearly from thickStart at the first point to thickEnd at the
                // last.
                float thick0 = Mathf.Lerp(thickStart, thickEnd, i * 1f / (pointCount - 1));
                float thick1 = Mathf.Lerp(thickStart, thickEnd, (i + 1) * 1f / (pointCount - 1));
                float moveX0 = moveDir.x * (thick0 / 2);
                float moveY0 = moveDir.y * (thick0 / 2);
                float moveX1 = moveDir.x * (thick1 / 2);
                float moveY1 = moveDir.y * (thick1 / 2);
 
                vertices[i * 4] = new Vector3(inputs[i].x - moveY0, inputs[i].y + moveX0, 0);
                vertices[i * 4 + 1] = new Vector3(inputs[i].x + moveY0, inputs[i].y - moveX0, 0);
                vertices[i * 4 + 2] = new Vector3(inputs[i + 1].x - moveY1, inputs[i + 1].y + moveX1, 0);
                vertices[i * 4 + 3] = new Vector3(inputs[i + 1].x + moveY1, inputs[i + 1].y - moveX1, 0);
            }
            for (i = 0; i < pointCount - 2; i++)
            {
                // Joint vertices sit exactly on the interior points.
                vertices[(pointCount - 1) * 4 + i] = inputs[i + 1];
            }
        }
        else
        {
            for (i = 0; i < pointCount; i++)
            {
                // Output points at multiples of smooth copy an input. Points in between lie on the
                // spline between inputs floor(iReal) and floor(iReal) + 1, with the outer control
                // points clamped to the ends. With smooth 2 and 3 inputs, i = 1 gives iReal 0.5,
                // controls 0, 0, 1, 2 and t = 0.5.
                float iReal = i * 1f / smooth;
                if (i % smooth == 0)
                {
                    points[i] = inputs[(int)iReal];
                }
                else
                {
                    int p0 = (int)Mathf.Clamp(Mathf.Floor(iReal) - 1, 0, prevPointCountReal - 1);
                    int p1 = (int)Mathf.Clamp(Mathf.Floor(iReal), 0, prevPointCountReal - 1);
                    int p2 = (int)Mathf.Clamp(Mathf.Floor(iReal) + 1, 0, prevPointCountReal - 1);
                    int p3 = (int)Mathf.Clamp(Mathf.Floor(iReal) + 2, 0, prevPointCountReal - 1);
                    points[i] = this.Smooth(inputs[p0], inputs[p1], inputs[p2], inputs[p3], iReal % 1);
                }
            }
            for (i = 0; i < pointCount - 1; i++)
            {
                Vector3 moveDir = (points[i + 1] - points[i]).normalized;
                float thick0 = Mathf.Lerp(thickStart, thickEnd, i * 1f / (pointCount - 1));
                float thick1 = Mathf.Lerp(thickStart, thickEnd, (i + 1) * 1f / (pointCount - 1));
                float moveX0 = moveDir.x * (thick0 / 2);
                float moveY0 = moveDir.y * (thick0 / 2);
                float moveX1 = moveDir.x * (thick1 / 2);
                float moveY1 = moveDir.y * (thick1 / 2);
 
                vertices[i * 4] = new Vector3(points[i].x - moveY0, points[i].y + moveX0, 0);
                vertices[i * 4 + 1] = new Vector3(points[i].x + moveY0, points[i].y - moveX0, 0);
                vertices[i * 4 + 2] = new Vector3(points[i + 1].x - moveY1, points[i + 1].y + moveX1, 0);
                vertices[i * 4 + 3] = new Vector3(points[i + 1].x + moveY1, points[i + 1].y - moveX1, 0);
            }
            for (i = 0; i < pointCount - 2; i++)
            {
                vertices[(pointCount - 1) * 4 + i] = points[i + 1];
            }
        }
        mesh.vertices = vertices;
        // Bounds follow the moved vertices.
        mesh.RecalculateBounds();
    }
    // spline smooth
    Vector2 Smooth(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return ((2f * t3 - 3f * t2 + 1) * p1 + (-2f * t3 + 3f * t2) * p2
                + (t3 - 2f * t2 + t) * ((p2 - p0) / 2) + (t3 - t2) * ((p3 - p1) / 2));
    }
 
 
    // Update
    void FixedUpdate () {
        // Rebuilds the vertex positions every physics step, so points changed through SetPosition
        // show up without another Draw.
        UpdateMesh();
    }
}
