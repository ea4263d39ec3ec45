/*
 * Rotates this object around the world origin to follow swipes from a SwapAdapter, whose events
 * are hooked up in Start and released in Dispose. A swipe's start fixes a reference angle of the
 * touch around the origin's screen position. Each later swipe event measures its angle from that
 * reference, and the object turns by only the change since the previous event.
 */
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using UnityEngine;

namespace ru.albevex.orbix.world.rotation
{
    public class NotInertionPlanetRotation : MonoBehaviour
    {
        [IoC.Inject]
        public IInputManager inputManager { private get; set; }

        SwapAdapter adapter;

        float initialAngle;
        float lastDeltaAngle;

        Vector3 center = new Vector3(0, 0, 0);

        private void Update()
        {
        }

        private void OnSwipeBegin(Vector2 screenPosition)
        {
            initialAngle = GetAngle(screenPosition);
            // Resetting here makes the first swipe event turn by its whole delta.
            lastDeltaAngle = 0;
        }

        private void OnSwipeEnd()
        {
        }

        private void OnSwipe(Vector2 swipeAbsolute)
        {
            float absoluteAngle = GetAngle(swipeAbsolute);
            // Wrapped into -180..180, so this is the total turn since the swipe began.
            float deltaAngle = Mathf.DeltaAngle(initialAngle, absoluteAngle);

            ApplyRotation(deltaAngle);
        }

        protected virtual void ApplyRotation(float deltaAngle)
        {
            if (!Mathf.Approximately(deltaAngle, lastDeltaAngle))
            {
                // Turning by the difference applies each degree once; with last 30 and now 45, the
                // object turns 15.
                float step = Mathf.DeltaAngle(lastDeltaAngle, deltaAngle);
                lastDeltaAngle = deltaAngle;
                transform.RotateAround(this.center, Vector3.forward, step);
            }
        }

        private float GetAngle(Vector2 position)
        {
            var camera = Camera.main;
            // With no main camera, -1 is returned in place of an angle.
            if (camera == null) return -1;

            Vector2 center = camera.WorldToScreenPoint(this.center);
            return SignedAngle(Vector2.right, position - center);
        }

        public float SignedAngle(Vector2 origin, Vector2 destination)
        {
            // The sign comes from the cross product's z, which is positive for counterclockwise
            // turns: (1,0) to (0,1) gives 90, (1,0) to (0,-1) gives -90, and collinear vectors
            // count as positive.
            float direction = Vector3.Cross(new Vector3(origin.x, origin.y),
                new Vector3(destination.x, destination.y)).z < 0 ? -1 : 1;
            return direction * Vector2.Angle(origin, destination);
        }

        void Start()
        {
            MonoInjection.Inject(this);
            adapter = inputManager.GetAdapter<SwapAdapter>();

            adapter.OnSwipeBegin += OnSwipeBegin;
            adapter.OnSwipe += OnSwipe;
            adapter.OnSwipeEnd += OnSwipeEnd;
        }

        public void Dispose()
        {
            adapter.OnSwipeBegin -= OnSwipeBegin;
            adapter.OnSwipe -= OnSwipe;
            adapter.OnSwipeEnd -= OnSwipeEnd;

            inputManager.FreeAdapter(adapter);

            adapter = null;
        }
    }
}
