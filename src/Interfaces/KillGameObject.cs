using UnityEngine;

namespace src.Interfaces
{
    /// <summary>
    /// Destroys its GameObject after lifeTime seconds (the toast messages); RestartTimer starts the count again, Kill destroys at once.
    /// </summary>
    public class KillGameObject : MonoBehaviour
    {
        public float lifeTime = 3f;
        private float startTime;

        private void Start()
        {
            RestartTimer();
        }

        private void Update()
        {
            if (Time.time - startTime >= lifeTime)
            {
                Kill();
            }
        }

        public void RestartTimer()
        {
            startTime = Time.time;
        }

        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
