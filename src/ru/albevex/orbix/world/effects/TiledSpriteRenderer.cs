using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    // A sprite repeated along its local x over `size` (ChainLineEffect stretches it between two points).
    public class TiledSpriteRenderer : MonoBehaviour
    {
        public Vector2 size;
    }
}
