using ru.albevex.orbix.input.zoom;
using UnityEngine;

/// <summary>
/// Moves a zoomer's normalised zoom from `from` to `to`; the zoomer sets its camera's orthographic size from it.
/// </summary>
public class TweenCameraOrtho : UITweener
{
    public float from;
    public float to;
    public ISetZoom zoomer;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (zoomer != null)
            zoomer.SetZoom(from * (1f - factor) + to * factor);
    }

    public static TweenCameraOrtho Begin(ISetZoom zoomer, Camera camera, float duration, float from, float to)
    {
        TweenCameraOrtho comp = Begin<TweenCameraOrtho>(camera.gameObject, duration);
        comp.zoomer = zoomer;
        comp.from = from;
        comp.to = to;
        return Finish(comp, duration);
    }
}
