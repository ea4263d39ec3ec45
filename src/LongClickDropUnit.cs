/*
 * Holding a long click puts the build mode into LongClickDropUnit. It then calls the attack
 * context's AdapterOnOnClick at the held position again and again, as long as the selected unit's
 * count is above zero. The pause between drops shrinks from 0.5 s to 0.1 s over the first 10
 * drops. Update detects the release, which ends the state. A click begin resets the timing and
 * count, and a swipe moves the drop position to the current pointer position.
 */
using ru.albevex.orbix.input.manager.adapters;
using UnityEngine;
using ru.albevex.orbix.world.common;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.input.manager;

public class LongClickDropUnit : MonoBehaviour
{
    private SelectionAdapter adapter;
    private SwapAdapter swapAdapter;

    [Inject]
    public IInputManager InputManager { private get; set; }

    [Inject]
    public BuildModeStateManager BuildModeStateManager { get; set; }

    [Inject]
    public IAttackManager AttackManager { get; set; }

    private bool isPressLongClick;

    /// <summary>
    /// Reset to 0 on each press, so the first drop fires in the first Update after the long click,
    /// once Time.time is past 0.5.
    /// </summary>
    private float lastDropUnitTime;
    private float timeIntervalDropUnit = 0.5f;

    void Start()
    {
        this.Inject();

        swapAdapter = InputManager.GetAdapter<SwapAdapter>();
        adapter = InputManager.GetAdapter<SelectionAdapter>();

        adapter.OnLongClick += OnLongClick;
        adapter.OnClickBegin += OnClickBegin;
        swapAdapter.OnSwipe += OnSwipe;
    }

    void OnDestroy()
    {
        if (adapter != null)
        {
            adapter.OnLongClick -= OnLongClick;
            adapter.OnClickBegin -= OnClickBegin;
        }

        if (swapAdapter != null)
        {
            swapAdapter.OnSwipe -= OnSwipe;
        }
    }

    void OnSwipe(Vector2 vector2)
    {
        // Adapter events arrive even while this component is disabled or inactive, so each handler
        // ignores them then.
        if (!enabled || !gameObject.activeInHierarchy)
            return;

        longClickPos = Input.mousePosition;
    }

    void OnClickBegin(Vector2 vector2)
    {
        if (!enabled || !gameObject.activeInHierarchy)
            return;

        lastDropUnitTime = 0;
        timeIntervalDropUnit = 0.5f;
        countDrop = 0;

        // The drop position is cleared on each press until a long click or swipe sets it.
        longClickPos = Vector2.zero;
    }

    void OnLongClick(Vector2 vector2)
    {
        if(!enabled || !gameObject.activeInHierarchy)
            return;

        longClickPos = Input.mousePosition;
        isPressLongClick = true;
        if (BuildModeStateManager.GetState() != BuildModeState.LongClickDropUnit)
        {
            BuildModeStateManager.SetState(BuildModeState.LongClickDropUnit);
        }
    }

    /// <summary>
    /// Called only from Update, when a release is detected.
    /// </summary>
    void OnClickEnd(Vector2 vector2)
    {
        if (!enabled || !gameObject.activeInHierarchy)
            return;

        isPressLongClick = false;
        if (BuildModeStateManager.GetState() == BuildModeState.LongClickDropUnit)
        {
            BuildModeStateManager.BackToDefault();
        }
    }

    private const int CountToMinTimeInterval = 10;
    private int countDrop = 0;
    private Vector2 longClickPos;

    void Update()
    {
        // A release is a mouse button going up or, on touch devices, no touches remaining.
        if ((isPressLongClick && ( Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))) || ( Input.touchSupported && isPressLongClick && Input.touchCount == 0)) // mouseup or touchup
        {
            OnClickEnd(Vector2.zero);
        }

        if (isPressLongClick && Time.time >= (lastDropUnitTime + timeIntervalDropUnit) )
        {
            lastDropUnitTime = Time.time;
            countDrop++;
            // Mathf.Lerp clamps its fraction, so the interval stops at 0.1 s from the tenth drop
            // onward. For example, drop 5 gives Lerp(0.5, 0.1, 0.5) = 0.3 s.
            timeIntervalDropUnit = Mathf.Lerp(0.5f, 0.1f, countDrop/(float)CountToMinTimeInterval);
            var availableUnits = RootModel.instance.rootContext.Attack.AvailableUnits;
            if(availableUnits != null)
            {
                var unit = availableUnits.SelectedItem;
                if (unit != null && unit.Count > 0)
                { 
                    RootModel.instance.rootContext.Attack.AdapterOnOnClick(longClickPos);
                }
            }
        }
    }
}
