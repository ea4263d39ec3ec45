/*
 * Restarts every NGUI tween on the object whenever it is enabled, at most once per frame.
 */
using UnityEngine;

public class TweenWindow : MonoBehaviour
{
    /// <summary>
    /// Frame of the last enable or disable, so disabling and re-enabling within one frame does not
    /// replay the tweens.
    /// </summary>
    int oldFrameCount;
    UIPanel panel;

    public void Tween()
    {
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
        }

        // With a TweenAlpha present, the panel is set fully transparent before the tweens restart.
        if (panel != null && GetComponent<TweenAlpha>() != null)
        {
            panel.alpha = 0;
        }

        foreach (var tween in GetComponents<UITweener>())
        {
            tween.UseFixedUpdate = false;

            tween.tweenFactor = 0f;
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }


    void OnEnable()
    {
        if (oldFrameCount != Time.frameCount)
        {
            oldFrameCount = Time.frameCount;
            Tween();
        }
    }

    void OnDisable()
    {
        if (oldFrameCount != Time.frameCount)
        {
            oldFrameCount = Time.frameCount;
        }
    }
}
