/*
 * NGUI tween that animates a UISprite's fill amount between from and to; Begin starts or restarts
 * it on an object.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Filled Sprite")]
public class TweenFilledSprite : UITweener
{
    [Range(0, 1)]
    public float from;
    [Range(0, 1)]
    public float to = 1f;


    UISprite sprite;

    /// <summary>
    /// Looks up the UISprite on the same object on first use and caches it.
    /// </summary>
    public UISprite cachedSprite
    {
        get
        {
            if (sprite == null) sprite = gameObject.GetComponent<UISprite>();
            return sprite;
        }
    }

    public float value
    {
        get
        {
            return cachedSprite.fillAmount;
        }
        set
        {
            cachedSprite.fillAmount = value;
        }
    }

    /// <summary>
    /// Factor 0 gives from and factor 1 gives to; with from 0 and to 1, factor 0.25 fills a
    /// quarter.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    static public TweenFilledSprite Begin(GameObject go, float duration, float from, float to)
    {
        TweenFilledSprite comp = UITweener.Begin<TweenFilledSprite>(go, duration);
        comp.from = from;
        comp.to = to;
        // A zero or negative duration jumps straight to the end value and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
