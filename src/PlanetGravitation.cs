using UnityEngine;

namespace ru.albevex.orbix.industry
{
    // Pulls a walker's body towards the planet centre and, when isTightenUp is set, keeps it upright on the surface.
    public class PlanetGravitation : MonoBehaviour
    {
        private const float Gravity = 9.8f;

        public Vector2 planetCenter;
        public bool isTightenUp;

        private Rigidbody2D body;

        private void Awake()
        {
            body = GetComponent<Rigidbody2D>();
        }

        private void FixedUpdate()
        {
            Vector2 up = ((Vector2)transform.position - planetCenter).normalized;
            if (body != null)
            {
                body.velocity -= up * Gravity * Time.fixedDeltaTime;
            }
            if (isTightenUp)
            {
                transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(up.y, up.x) * Mathf.Rad2Deg - 90f);
            }
        }
    }
}
