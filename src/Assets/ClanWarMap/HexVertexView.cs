/*
 * Attaches a vertex model to its scene object and can trace a debug circle of line segments, shown
 * in the editor, around border vertices only.
 */
using Assets.ClanWarMap;
using UnityEngine;

namespace Assets.ClanWarMap
{
    public class HexVertexView : MonoBehaviour
    {
        public HexVertex model;

        private void OnDrawGizmos()
        {
        }

        /// <summary>
        /// Nothing is drawn without a model or for inner vertices.
        /// </summary>
        protected void DrawCircle(Vector2 center, float radius, Color color, float angleStep = 10)
        {
            if (model == null || !model.IsBorder)
            {
                return;
            }
            // Each pass draws a segment from deg to deg + angleStep on the circle at z −8. The
            // default step of 10 gives 37 segments, with x from cosine and y from sine.
            for (float deg = -180; deg <= 180; deg += angleStep)
            {
                float lastY = center.x + radius * Mathf.Cos(deg * Mathf.Deg2Rad);
                float lastX = center.y + radius * Mathf.Sin(deg * Mathf.Deg2Rad);
                float newY = center.x + radius * Mathf.Cos((deg + angleStep) * Mathf.Deg2Rad);
                float newX = center.y + radius * Mathf.Sin((deg + angleStep) * Mathf.Deg2Rad);
                Debug.DrawLine(new Vector3(lastY, lastX, -8), new Vector3(newY, newX, -8), color);
            }
        }
    }
}
