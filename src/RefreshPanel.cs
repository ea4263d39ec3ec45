using UnityEngine;


/// <summary>
/// Refresh uipanel
/// </summary>
public class RefreshPanel : MonoBehaviour
{

	/// <summary>
	/// A panel rebuilt once with dynamic widgets and then fixed as static.
	/// </summary>
	public UIPanel uiPanel;

    /// <summary>
    /// Init
    /// </summary>
    void OnEnable()
    {
        //уменьшает кол-во DrawCall-ов
        enabled = false;
        // The draw calls are rebuilt before and after widgetsAreStatic is switched on, so the
        // static panel keeps an up-to-date geometry.
        uiPanel.widgetsAreStatic = false;
        uiPanel.RebuildAllDrawCalls();
        uiPanel.widgetsAreStatic = true;
        uiPanel.RebuildAllDrawCalls();
    }
}
