using UnityEngine;

/// <summary>
/// Hides the system navigation bar again after the application comes back from the background.
/// </summary>
public static class DisableSystemUI
{
    public static void DisableNavUI()
    {
        Screen.fullScreen = true;
    }
}
