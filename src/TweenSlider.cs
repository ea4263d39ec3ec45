/// <summary>
/// Moves the slider's value from `from` to `to`.
/// </summary>
public class TweenSlider : UITweener
{
    public float from;
    public float to;

    UISlider mSlider;

    public UISlider cachedSlider
    {
        get
        {
            if (mSlider == null)
                mSlider = GetComponent<UISlider>();
            return mSlider;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        cachedSlider.value = from * (1f - factor) + to * factor;
    }
}
