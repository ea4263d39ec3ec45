/*
 * Links a zone object to its HexZone model and holds the stored zone and border meshes that
 * HexZone can reuse instead of building them.
 */
using UnityEngine;

namespace Assets.ClanWarMap
{
	public class HexZoneView : MonoBehaviour
	{
		public HexZone model;

		public GameObject zoneMesh;
		public Mesh mesh;
		public Mesh[] borderMeshes;
		// Use this for initialization
		public void Start () {
		
		}
	
		
	}
}
