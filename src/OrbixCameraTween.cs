/*
 * Animates a camera controller's zoom and, optionally, its planet center over a UITweener's
 * duration. Each static Begin method reads start and end values from the controller and the
 * zoomer, stores the controller and starts the tween. OnUpdate then lerps by the tween factor and
 * pushes the results to the controller through the ValueZoom and ValuePlanetCenter setters. If an
 * enabled center tween is already running on the object, either Begin method returns it untouched
 * instead of restarting it.
 */
using ru.albevex.orbix.input.zoom;
using UnityEngine;

public class OrbixCameraTween : UITweener
{
    #region Vars

    /// <summary>
    /// Only the Begin methods set this. The value setters call it without a null check, so a Begin
    /// call must run before any OnUpdate.
    /// </summary>
    ITweenCameraController manager;
    public bool isChangeCenter;
    public float angle;
    public float fromZoom;
    public float toZoom;
    public Vector3 fromPlanetCenter;
    public Vector3 toPlanetCenter;

    // Cached transform
    Transform mTrans;
    float summAlpha;
    int iter = 0;

    /// <summary>
    /// Cached transform.
    /// </summary>

    public Transform CachedTransform
    {
        get
        {
            if (mTrans == null)
                mTrans = transform;
            return mTrans;
        }
    }

    public float ValueZoom
    {
        get
        {
            return 0f;
        }
        set
        {
            manager.SetZoom(value);
        }
    }

    public Vector2 ValuePlanetCenter
    {
        get
        {
            return Vector2.zero;
        }
        set
        {
            manager.SetPlanetCenter(value);
        }
    }

    #endregion

    #region Public

    protected override void OnUpdate(float factor, bool isFinished)
    {
        iter++;
        float deltaAlpha = (angle / (float)iter) * factor;

        summAlpha += deltaAlpha;

        // With fromZoom 0.5 and toZoom 0.8, a factor of 0.5 gives 0.65.
        ValueZoom = Mathf.Lerp(fromZoom, toZoom, factor);

        // The Vector3.Lerp result converts implicitly to the Vector2 setter argument, which drops
        // z.
        if (isChangeCenter)
            ValuePlanetCenter = Vector3.Lerp(fromPlanetCenter, toPlanetCenter, factor);
    }

    static public OrbixCameraTween BeginChangeZoom(GameObject go, float duration, ITweenCameraController controller)
    {
        OrbixCameraTween comp = go.GetComponent<OrbixCameraTween>();

        if (comp != null && comp.isChangeCenter && comp.enabled)
            return comp;

        OrbixCameraTween tweener = Begin<OrbixCameraTween>(go, duration);
        tweener.manager = controller;
        // The center values below are still captured but never applied, because OnUpdate moves the
        // center only when this flag is set.
        tweener.isChangeCenter = false;
        tweener.angle = 0f;
        tweener.fromZoom = BasePlanetZoomer.GetCurrentZoomNormal;
        tweener.toZoom = controller.GetCurrentZoom();
        tweener.fromPlanetCenter = controller.PlanetCenter;
        tweener.toPlanetCenter = controller.GetPlanetCenter05;
        // A zero or negative duration applies the end values at once and disables the tween.
        if (duration <= 0f)
        {
            tweener.Sample(1f, true);
            tweener.enabled = false;
        }

        return tweener;
    }

    static public OrbixCameraTween BeginChangeCenter(GameObject go, float duration, ITweenCameraController controller)
    {
        OrbixCameraTween comp = go.GetComponent<OrbixCameraTween>();

        if (comp != null && comp.isChangeCenter && comp.enabled)
            return comp;

        OrbixCameraTween tweener = Begin<OrbixCameraTween>(go, duration);
        tweener.manager = controller;
        tweener.isChangeCenter = true;
        tweener.summAlpha = 0f;
        tweener.iter = 0;
        tweener.angle = 50f;
        tweener.fromZoom = BasePlanetZoomer.GetCurrentZoomNormal;
        // The zoom target is fixed at 0.8 instead of being read from the controller.
        tweener.toZoom = 0.8f;
        tweener.fromPlanetCenter = controller.PlanetCenter;
        tweener.toPlanetCenter = controller.CalculateNewPlanetCenter();
        if (duration <= 0f)
        {
            tweener.Sample(1f, true);
            tweener.enabled = false;
        }

        return tweener;
    }

    #endregion
}
