/*
 * Eases a loader element between movement.x and movement.y over time seconds, and runs the other
 * way when not starting.
 */
using UnityEngine;

namespace Assets.Loader
{
	public class LoaderInformer : MonoBehaviour
	{
		public Vector2 movement = new Vector2(-0.5f, 0.5f);

		public float time = 1f;

		public float Step(bool isStart, float timeElapsed)
		{
			Vector2 move = isStart ? new Vector2(movement.x, movement.y) : new Vector2(movement.y, movement.x);
			return Mathf.SmoothStep(move.x, move.y, timeElapsed / time);
		}
	}
}
