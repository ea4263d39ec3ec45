/*
 * Shows or hides its object with paired scale and alpha tweens whenever its bound boolean changes,
 * and delegates the visibility state itself to an NguiVisibilityControl. ApplyNewValue records the
 * object's original scale on first use. On each change it then reuses or adds TweenScale and
 * TweenAlpha components, configures them for the direction and plays them forward.
 */
using UnityEngine;

public class TweenResourceHint : NguiBooleanBinding, IVisibilityBinding
{
    public float beginAlpha = 0;
    public float endAlpha = 1;

    public AnimationCurve scaleAnim;
    public AnimationCurve alphaAnim;
    /// <summary>
    /// Fraction of the recorded scale removed in x and y at the hidden end; 0.1 leaves 90%.
    /// </summary>
    public float scaleDiff = 0.1f;

    public float durationAppearing = 0.2f;
    public float durationDisappearing = 0.2f;

    Vector3 scale;
    bool gotScale;

    /// <summary>
    /// Holds the visibility state that the Visible properties report.
    /// </summary>
    private NguiVisibilityControl _nvc = new NguiVisibilityControl();

	public bool Visible
	{
		get { return _nvc.Visible;  }
	}

	public bool ObjectVisible
	{
		get { return _nvc.ObjectVisible;  }
	}

	public bool ComponentVisible
	{
		get { return _nvc.ComponentVisible;  }
	}
	
	public void InvalidateParent() {
		_nvc.InvalidateParent();
	}

    public override void Awake()
    {
        base.Awake();
        _nvc.Awake(gameObject);
    }

    protected override void Bind()
    {
        base.Bind();
    }

    protected override void Unbind()
    {
        base.Unbind();
    }

    protected override void ApplyNewValue(bool newValue)
    {
        // The original scale is captured only once. While a ScaleResizePCT component is present it
        // is never captured, and value changes are ignored.
        if (!gotScale)
        {
            if (GetComponent<ScaleResizePCT>() == null)
            {
                scale = transform.localScale;
                gotScale = true;

                // Recursing now that gotScale is set runs the tween branch with the same value.
                ApplyNewValue(newValue);
            }
        }
        else
        {
            var tweenScale = GetComponent<TweenScale>() ?? gameObject.AddComponent<TweenScale>();
            // Both tweens are disabled before their settings change, then re-enabled, reset and
            // played, so a half-finished earlier run starts over.
            tweenScale.enabled = false;

            var tweenAlpha = GetComponent<TweenAlpha>() ?? gameObject.AddComponent<TweenAlpha>();
            tweenAlpha.enabled = false;
            tweenAlpha.animationCurve = alphaAnim;
            tweenScale.animationCurve = scaleAnim;
            // Clearing onFinished stops callbacks added by earlier runs from firing.
            tweenAlpha.onFinished.Clear();

            if (newValue)
            {
                tweenAlpha.duration = durationAppearing;
                tweenScale.duration = durationAppearing;

                // Visibility is switched before the tweens start.
                _nvc.ApplyNewValue(newValue);

                tweenScale.to = scale;
                // Appearing grows from the reduced scale to the recorded one; with scale (1,1,1)
                // and scaleDiff 0.1 it runs from (0.9,0.9,1) to (1,1,1), with z unchanged.
                tweenScale.from = new Vector3(tweenScale.to.x - tweenScale.to.x * scaleDiff, tweenScale.to.y - tweenScale.to.y * scaleDiff, tweenScale.to.z);
                
                tweenScale.enabled = true;
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();

                tweenAlpha.from = beginAlpha;
                tweenAlpha.to = endAlpha;
                tweenAlpha.enabled = true;
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
            }
            else
            {
                tweenAlpha.duration = durationDisappearing;
                tweenScale.duration = durationDisappearing;

                _nvc.ApplyNewValue(newValue);

                tweenScale.from = scale;
                // The shrink target is reduced from the tween's current to value, which after an
                // appearing run is the recorded scale.
                tweenScale.to = new Vector3(tweenScale.to.x - tweenScale.to.x * scaleDiff, tweenScale.to.y - tweenScale.to.y * scaleDiff, tweenScale.to.z);
                
                tweenScale.enabled = true;
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();

                // Alpha runs in reverse, from endAlpha to beginAlpha.
                tweenAlpha.from = endAlpha;
                tweenAlpha.to = beginAlpha;
                tweenAlpha.enabled = true;
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
            }

        }

    }
}
