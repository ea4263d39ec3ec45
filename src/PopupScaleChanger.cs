/*
 * Steps the uniform scale of the ScaleDetector object named "PopUp" up or down on each click and
 * shows the current scale in a label. The direction is up when this button's child label contains
 * a plus sign, and down otherwise.
 */
using UnityEngine;
using System;

public class PopupScaleChanger : MonoBehaviour
{
    public ScaleDetector popupScale;
    public UILabel baseScaleLabel;
    public UILabel dpiLabel;

    public float step = 0.01f;
    public int digitCountAfterPoint = 2;

    public void Start()
    {
        popupScale = GameObject.Find("PopUp").GetComponent<ScaleDetector>();
    }

    public void OnClick()
    {
        float scale = popupScale.transform.localScale.x;

        if (GetComponentInChildren<UILabel>().text.Contains("+"))
        {
            scale += step;
        }
        else
        {
            scale -= step;
        }

        // Rounding after each step stops float error from building up; for example, 1 minus 0.01
        // three times stays exactly 0.97.
        scale = (float)Math.Round(scale, digitCountAfterPoint);

        popupScale.transform.localScale = new Vector3(scale, scale, scale);
    }

    public void Update()
    {
        baseScaleLabel.text = "popup scale: " + (float)Math.Round(popupScale.transform.localScale.x, digitCountAfterPoint);
    }
}
