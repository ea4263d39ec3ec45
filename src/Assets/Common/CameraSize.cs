using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen's dpi and the popup scale table (dpiList[i] maps to popupScaleList[i]) that
/// ScaleChanger interpolates.
/// </summary>
public class CameraSize : MonoBehaviour
{
    public List<float> dpiList = new List<float>();
    public List<float> popupScaleList = new List<float>();

    public float dpi
    {
        get { return Screen.dpi; }
    }
}
