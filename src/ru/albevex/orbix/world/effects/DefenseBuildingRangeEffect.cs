/*
 * Shows a defense building's range as a flat ring mesh between the minimum and maximum radii,
 * scaling in with a bounce each time the object is enabled. SetRange records the radii and marks
 * the mesh stale when they change. Play activates the object and rebuilds the mesh only when it is
 * stale, and Stop just deactivates the object.
 */
using ru.albevex.orbix.world.effects;
using UnityEngine;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.effects
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class DefenseBuildingRangeEffect : BaseVFX
    {
        private float minRange;
        private float maxRange;
        private bool isCreated;

        public int divisions = 100;

        public void SetRange(float minRange, float maxRange)
        {
            // Equal radii keep the existing mesh, so repeated Play calls with the same range skip
            // the rebuild.
            if(this.minRange != minRange || this.maxRange != maxRange)
            {
                isCreated = false;
            }
            this.minRange = minRange;
            this.maxRange = maxRange;
        }

        public bool isActive
        {
            get { return gameObject.activeInHierarchy; }
        }

        private void InitializeMesh(float innerRadius, float outerRadius)
        {
            // Activating the object triggers OnEnable, so the scale tween replays even when the
            // mesh is reused.
            gameObject.SetActive(true);
            if(isCreated)
            {
                return;
            }

            Mesh mesh = new Mesh();
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();


            float arc = (Mathf.PI * 2.0f) / divisions;
            int triangleIndex = 0;
            // Each segment gets its own four vertices and two triangles; 100 divisions give 400
            // vertices, 600 indices and an arc of about 0.063 radians. Under Unity's default
            // 16-bit index format, divisions must stay at or below 16383.
            for (int i = 0; i < divisions; i++)
            {
                float alpha = (Mathf.PI * 2.0f * i) / divisions;


                Vector3 p1 = new Vector3(Mathf.Cos(alpha), Mathf.Sin(alpha), 0.0f);
                Vector3 p2 = new Vector3(Mathf.Cos(alpha + arc), Mathf.Sin(alpha + arc), 0.0f);

                Vector3 v1 = (p2 * innerRadius);
                Vector3 v2 = (p1 * innerRadius);
                Vector3 v3 = (p1 * outerRadius);
                Vector3 v4 = (p2 * outerRadius);

                int index = triangleIndex * 4;
                triangleIndex++;

                vertices.AddRange(new[] { v4, v3, v2, v1 });
                triangles.AddRange(new[] { index, index + 1, index + 2, index, index + 2, index + 3 });
            }
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.RecalculateNormals();

            // Every vertex gets the same UV, so the whole ring samples one texture point.
            Vector2[] uvs = new Vector2[mesh.vertices.Length];
            for (int i = 0; i < uvs.Length; i++)
            {
                uvs[i] = Vector2.one;
            }
            mesh.uv = uvs;

            GetComponent<MeshFilter>().mesh = mesh;

            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            meshRenderer.receiveShadows = false;
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

            GetComponent<Renderer>().sortingLayerID = -283704099;
            GetComponent<Renderer>().sortingOrder = 32000;

            isCreated = true;
        }

        void OnEnable()
        {
            // Tween Scale
            var scaleTweener = gameObject.GetComponent<TweenScale>();
            if (scaleTweener == null)
            {
                scaleTweener = gameObject.AddComponent<TweenScale>();
                scaleTweener.from = new Vector3(0.8f, 0.8f, 0.8f);
                scaleTweener.to = Vector3.one;
                scaleTweener.method = UITweener.Method.BounceIn;
                scaleTweener.duration = 0.5f;
            }

            // Resetting tweenFactor to 0 restarts the 0.8-to-1 bounce on every enable; the tween
            // component is created only on the first enable.
            scaleTweener.tweenFactor = 0;
            scaleTweener.enabled = true;
        }

        public override void Play()
        {
            InitializeMesh(minRange, maxRange);
        }

        public override void Stop()
        {
            gameObject.SetActive(false);
        }
    }
}
