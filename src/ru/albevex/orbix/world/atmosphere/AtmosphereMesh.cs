/*
 * On start, builds a flat nine-vertex mesh around the object's origin, sized from the sprite's
 * pixel rect times scale. It renders the mesh with the given material showing the sprite's
 * texture, with shadows, reflection probes and light probes turned off. getUVs turns the sprite's
 * pixel rect into texture coordinates, and CreateMesh lays those over four quadrants.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.atmosphere
{
public class AtmosphereMesh : MonoBehaviour
{
	public Shader shader;
	public Sprite sprite;
	public Material material;
	public float scale=3f;

    void Start()
    {
        GameObject o= gameObject;
        MeshFilter mf = o.AddComponent<MeshFilter>();        
        // Each quadrant is the sprite's pixel size times scale: a 64 by 32 sprite at scale 3 gives
        // 192 by 96, so the whole mesh spans 384 by 192.
        mf.mesh = CreateMesh(sprite.rect.size.x*scale,sprite.rect.size.y*scale, getUVs(sprite));
        MeshRenderer mr = o.AddComponent<MeshRenderer>();
        mr.material = material;
		mr.material.mainTexture = sprite.texture;
		mr.receiveShadows = false;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		mr.useLightProbes = false;
	}


	/// <summary>
	/// Returns edges, not a size: x and y become the left and bottom coordinates, and width and
	/// height the right and top ones. check is one texel width, so for x 0 and width 64 in a
	/// 128-wide texture it is 0.0078125, and the right edge becomes 0.4921875.
	/// </summary>
	private Rect getUVs(Sprite sprite)
	{
		Rect rect= sprite.rect;
		float check = (rect.x + rect.width) / sprite.texture.width - (rect.x + rect.width - 1) / sprite.texture.width;
		rect.width=(rect.x + rect.width) / sprite.texture.width - check;
		rect.x=rect.x / sprite.texture.width - check;
		rect.height = (rect.height + rect.y - 1) / sprite.texture.height + check;
		rect.y = rect.y / sprite.texture.height + check;
		return rect;
	}

    private Mesh CreateMesh(float width, float height, Rect rect)
    {
        Mesh m = new Mesh();
        m.name = "atmosphere create from code";
        // Vertex 0 is the centre; vertices 1 to 3 close the upper right quadrant and 4 to 8 run
        // round the rest, all at z 0.01.
        m.vertices = new Vector3[]
        {
            new Vector3(0,0,0.01f),
            new Vector3(width,0,0.01f),
            new Vector3(width,height,0.01f),
            new Vector3(0,height,0.01f),

            new Vector3(-width,height,0.01f),
            new Vector3(-width,0,0.01f),
            new Vector3(-width,-height,0.01f),
            new Vector3(0,-height,0.01f),
            new Vector3(width,-height,0.01f)
        };
		// The centre takes the sprite's right-bottom corner and vertex 1 the left-bottom one,
		// while the others take top-edge coordinates, so the image stretches outward from the
		// centre.
		m.uv = new Vector2[]
		{
			new Vector2(rect.width,rect.y),
			new Vector2(rect.x, rect.y),
			new Vector2(rect.x,rect.height),
			new Vector2(rect.width, rect.height),
			new Vector2(rect.x,rect.height),
			new Vector2(rect.width, rect.height),
			new Vector2(rect.x,rect.height),
			new Vector2(rect.width, rect.height),
			new Vector2(rect.x,rect.height)
		};
        // Two triangles per quadrant, each one sharing the centre vertex 0.
        m.triangles = new int[]
        {
			3,2,0,2,1,0,
			3,0,4,4,0,5,
			0,6,5,6,0,7,
			0,8,7,0,1,8,
		};
        m.RecalculateNormals();

        return m;
    }
   
}

}
