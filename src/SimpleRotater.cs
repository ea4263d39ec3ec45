/*
 * Turns this object around the current planet's center so it follows a touch dragged around that
 * center on screen. The first RotateObject of a drag saves the transform and records the touch's
 * starting angle. Later calls measure the angle from that start, and ApplyRotation turns by just
 * the change since the previous call. FinalizeRotation ends the drag so the next touch starts a
 * new one; the build-mode state is set to Swap while a drag runs and goes back to default when it
 * ends.
 */
using ru.albevex.orbix.gui;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using UnityEngine;

public class SimpleRotater : MonoBehaviour
{
    [IoC.Inject]
    public IProfiles Profiles { protected get; set; }

    [IoC.Inject]
    public IInputManager InputManager { protected get; set; }

    [IoC.Inject]
    public BuildModeStateManager StateManager { protected get; set; }

    [IoC.Inject]
    public IMenuBuilder MenuBuilder { protected get; set; }

    private Vector2 rotationCenter;
    private bool readyForRotation;

    private float initialAngle;
    private float lastTotalAngle;

    private Vector3 positionBeforeCurrentRotation;
    private Quaternion rotationBeforeCurrentRotation;

    protected RotationAdapter adapter;
    protected ZoomAdapter adapterZoom;

    public float direction = 1;

    /// <summary>
    /// The getter re-reads the center from the current planet on every access, so a value given to
    /// the setter lasts only until the next read.
    /// </summary>
    public Vector2 RotationCenter
    {
        get
        {
            rotationCenter = Profiles.CurrentPlanet.GetCenter();
            return rotationCenter;
        }
        protected set
        {
            rotationCenter = value;
        }
    }

    protected bool ReadyForRotation
    {
        get
        {
            return readyForRotation;
        }
        set
        {
            readyForRotation = value;
        }
    }

    public float TotalAngle { get; protected set; }

    protected float InitialAngle { get { return initialAngle; } set { initialAngle = value; } }

    public Vector3 PositionBeforeCurrentRotation { get { return positionBeforeCurrentRotation; } protected set { positionBeforeCurrentRotation = value; } }

    public Quaternion RotationBeforeCurrentRotation { get { return rotationBeforeCurrentRotation; } protected set { rotationBeforeCurrentRotation = value; } }

    /// <summary>
    /// Injected properties are filled here, so they are null until Start has run.
    /// </summary>
    protected virtual void Start()
    {
        MonoInjection.Inject(this);
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Resets rotation to identity and both angle trackers to zero, then saves that pose as the new
    /// baseline that LoadTransform restores.
    /// </summary>
    public virtual void RotatoTo0()
    {
	    transform.rotation = Quaternion.identity;
        TotalAngle = 0;
        lastTotalAngle = 0;
	    SaveTransform();
    }

    protected virtual void InitRotation(Vector2 touch)
    {
        StateManager.SetState(BuildModeState.Swap);

        Vector2 center = GetComponent<Camera>().WorldToScreenPoint(RotationCenter);
        // Screen-space angle of the touch around the projected center; every later angle in this
        // drag is measured from it.
        initialAngle = Utils.SignedAngle(Vector2.right, touch - center);

        // Zeroing lastTotalAngle makes the first ApplyRotation of the drag turn by the full
        // TotalAngle.
        lastTotalAngle = 0;
        ReadyForRotation = true;
        StateManager.SetState(BuildModeState.Swap);
    }


    public virtual void FinalizeRotation()
    {
        ReadyForRotation = false;
        StateManager.BackToDefault();
    }

    public virtual void SaveTransform()
    {
	   
	    PositionBeforeCurrentRotation = transform.localPosition;
	    RotationBeforeCurrentRotation = transform.localRotation;

	  
    }

    public virtual void LoadTransform()
    {
      
	    transform.localRotation = RotationBeforeCurrentRotation;
	    transform.localPosition = PositionBeforeCurrentRotation;

   
    }

    public virtual void RotateObject(Vector2 touch)
    {
        if (!MenuBuilder.isLoaded)
        {
            return;
        }

        // Only the first call of a drag initializes; FinalizeRotation clears the flag so the next
        // drag starts fresh.
        if (!readyForRotation)
        {
            SaveTransform();
            InitRotation(touch);
        }

        Vector2 center = GetComponent<Camera>().WorldToScreenPoint(RotationCenter);
        float currentAngle = Utils.SignedAngle(Vector2.right, touch - center);
        // DeltaAngle wraps the difference into -180..180, so crossing the ±180 seam doesn't jump:
        // a start of 170 and a current -170 give 20, not -340.
        TotalAngle = Mathf.DeltaAngle(initialAngle, currentAngle);

        ApplyRotation(TotalAngle);
    }

    protected virtual void ApplyRotation(float TotalAngle)
    {
        if (!MenuBuilder.isLoaded) {
            return;
        }

        // Skips unchanged angles, which also avoids stopping the camera shake when nothing would
        // move.
        if (Mathf.Approximately(TotalAngle, lastTotalAngle))
        {
            return;
        }
        GameCamera.Instance.StopShake();
        // step is last minus current, wrapped, and the object turns by -step times direction. For
        // example, with last 10 and now 25, step is -15 and the object turns +15 about z; a
        // direction of -1 reverses that.
        float step = Mathf.DeltaAngle(TotalAngle, lastTotalAngle);
        lastTotalAngle = TotalAngle;
        step = step * direction;
        transform.RotateAround(RotationCenter, Vector3.forward, -step);
    }
}
