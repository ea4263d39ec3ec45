/*
 * Keeps the latest progress value, passes each new value to OnCahngeProgress through TryCall, and
 * calls OnEnd through TryCall when the value is exactly 100.
 */
using System;
using Assets.Common.Extensions;

public class PreloaderManager : IPreloaderManager
{
    private int currentProgress;

    public PreloaderManager()
    {
    }

    public Action OnEnd { get; set; }
    public Action<int> OnCahngeProgress { get; set; }

    public void SetProgress(int val)
    {
        currentProgress = val;
        OnCahngeProgress.TryCall(currentProgress);
        if (currentProgress == 100)
        {
            OnEnd.TryCall();
        }
    }
}
