/*
 * Runs a sheep. Start is a coroutine: it injects dependencies, sets walk speed 3 and run speed 15,
 * then waits until the end of the frame. After the wait it starts roaming and subscribes to clicks
 * from the selection input adapter. A tap that lands on this sheep's collider stops the current
 * state and starts the run state. Running away destroys the rigidbody's object.
 */
using System.Collections;
using System.Collections.Generic;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units;
using UnityEngine;
using IoC;

namespace ru.albevex.orbix.world.utils
{

    public class SheepController : CitizenController
    {
        [Inject]
        public IInputManager InputManager { private get; set; }
        SelectionAdapter adapter;

        /// <summary>
        /// Returning IEnumerator makes Unity run Start as a coroutine, so the code after the yield
        /// runs later.
        /// </summary>
        protected IEnumerator Start()
        {
            MonoInjection.Inject(this);
            moveState.SetUnitData(new UnitData { MovementSpeed = 3 });
            runState.SetUnitData(new UnitData { MovementSpeed = 15 });
            yield return new WaitForEndOfFrame();
            StartRoaming();
           
            adapter = InputManager.GetAdapter<SelectionAdapter>();
            adapter.OnClick += AdapterOnOnClick;
        }

        private void AdapterOnOnClick(Vector2 pos)
        {
            // ScreenToWorldPoint returns a Vector3, and the assignment keeps only x and y.
            Vector2 worldPos = Camera.main.ScreenToWorldPoint(pos);
            // Only this sheep's own collider, on it or on its rigid body, under the tap triggers a run.
            var collider = Physics2D.OverlapPoint(worldPos, LayerMask.GetMask("Sheep"));
            if (collider!=null && (collider.transform.IsChildOf(transform)
                || (rigidbodyGO != null && collider.transform.IsChildOf(rigidbodyGO.transform))))
            {
                StartRun();
            }
        }

        public void StartRoaming()
        {
            roamingState.StartAction();
            currentState = roamingState;
        }

        private void StartRun()
        {
            // The old state is stopped before switching, so roaming and running never drive the
            // sheep together.
            currentState.StopAction();
            currentState = runState;
            runState.StartAction();
        }
        private void OnDestroy()
        {
            // Detaches the handler so the adapter no longer calls into a destroyed sheep.
            adapter.OnClick -= AdapterOnOnClick;
        }

        public override void RunAway()
        {
            // Destroys the rigidbody's object, not necessarily this component's object.
            Destroy(rigidbodyGO.gameObject);
        }
    }

}
