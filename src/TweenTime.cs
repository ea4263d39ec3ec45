using IoC;
using ru.albevex.orbix.network.Soket;
using UnityEngine;

/// <summary>
/// Label countdown between from and to seconds that holds while a PvP battle is paused.
/// </summary>
public class TweenTime : TweenLabel
{
	[Inject]
	public IPvpConnectionController PvpConnectionController
	{
		private get;
		set;
	}

	public bool isLocolize = true;
    public string format = "{0}";

    /// <summary>
    /// Paused time accumulated by this instance since its last Begin.
    /// </summary>
    float pinalty;

    protected override void Start()
    {
        base.Start();
        MonoInjection.Inject(this);
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
		if (PvpConnectionController != null && PvpConnectionController.IsPauseBattle)
        {
            // Paused time is added to the shown value, so the label resumes from where it held.
            pinalty += Time.deltaTime;
            return;
        }
        cachedLabel.text = string.Format(format, AlbevexHelper.GetTime((int)(from * (1f - factor) + to * factor + pinalty), isLocolize, "{0}{1}{2}{3}"));
    }

    /// <summary>
    /// Starts the countdown label on go from `from` to `to` seconds over duration; onFinished runs when it ends.
    /// </summary>
    public static TweenTime Begin(GameObject go, int from, int to, float duration, string format = "{0}", EventDelegate.Callback onFinished = null, bool isLocolize = true)
    {
        TweenTime comp = UITweener.Begin<TweenTime>(go, duration);
        comp.pinalty = 0f;
        comp.from = from;
        comp.to = to;
        comp.format = format;
        comp.isLocolize = isLocolize;
        if (onFinished != null)
            comp.SetOnFinished(onFinished);
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
