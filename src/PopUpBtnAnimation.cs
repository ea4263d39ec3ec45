/*
 * Every frame it fixes the object's local y at the configured value. When alpha changing is on, it
 * sets each listed widget's alpha from the progress of the "ShowPopUp" animation state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopUpBtnAnimation : MonoBehaviour
{
    public float y;
    
    private float currentTime;
    public List<UIWidget> Sprites;
    public bool IsChangeAlpha = true;

    public void Update()
    {

        currentTime += Time.deltaTime;

        // Only y is overwritten, each frame, so any movement on y is cancelled while x and z stay
        // free.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, y, this.transform.localPosition.z);

        if (IsChangeAlpha)
        {
            foreach (UIWidget widget in Sprites)
            {
                // Alpha follows the animation's normalized time; for example, 0.4 gives alpha 0.4,
                // and exactly 0 counts as fully opaque (1).
                widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, GetComponent<Animation>()["ShowPopUp"].normalizedTime != 0 ? GetComponent<Animation>()["ShowPopUp"].normalizedTime : 1);
            }
        }
    }
}
