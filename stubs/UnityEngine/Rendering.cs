// Stand-in for the Unity engine: cameras, renderers, materials, meshes, sprites, textures, GUI and gizmos; no drawing, state only.
using System;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
    public enum ReflectionProbeUsage { Off }
}

namespace UnityEngine
{
    // Orthographic mapping between screen, viewport and world around the camera's transform.
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));
        public float depth { get; set; }
        public float orthographicSize { get; set; } = 5;
        float aspect => (float)Screen.width / Screen.height;
        public int cullingMask { get; set; } = -1;
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var t = transform;
            return t.position + t.right * ((v.x - 0.5f) * 2 * orthographicSize * aspect) + t.up * ((v.y - 0.5f) * 2 * orthographicSize) + t.forward * v.z;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var t = transform; var d = p - t.position;
            return new Vector3(Vector3.Dot(d, t.right) / (2 * orthographicSize * aspect) + 0.5f, Vector3.Dot(d, t.up) / (2 * orthographicSize) + 0.5f, Vector3.Dot(d, t.forward));
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(s), transform.forward);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// The getter returns the stored material itself, while Unity's renderer.material gives
        /// this renderer its own copy of the shared material.
        /// </summary>
        public Material material { get; set; } = new Material();
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public bool receiveShadows { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public bool useLightProbes { get; set; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }
    public class TrailRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        /// <summary>
        /// Both names give the same Mesh object, while Unity's mesh getter makes this filter its
        /// own copy of the shared mesh.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Shader : Object { }
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 8;
        public int height { get; set; } = 8;
    }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        internal Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// Pivot and pixelsPerUnit are ignored here, while Unity's sprite keeps both and uses them
        /// for its placement and size.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        public void MarkDynamic() { }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public enum TextAnchor { UpperLeft }
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; }
    }
}
