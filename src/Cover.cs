/*
 * Switches a cover's look between five states by enabling at most one of its four sprite
 * renderers, and can first copy the sprites and local positions from another Cover. The chosen
 * state is stored in pivot and read back through GetPivot.
 */
using UnityEngine;

public class Cover : MonoBehaviour
{
    public enum Pivot
    {
        Center,
        Left,
        Right,
        None,
        Alone
    }

    Pivot pivot;

    public Pivot GetPivot() { return pivot; }

    public SpriteRenderer Center;
    public SpriteRenderer Left;
    public SpriteRenderer Right;
    public SpriteRenderer Alone;

    /// <summary>
    /// When newView is given, each of the four renderers takes that cover's sprite and local
    /// position before the switch runs; newView's own pivot is not copied, only the visuals.
    /// </summary>
    public void ChackView(Pivot pivot, Cover newView = null)
	{
        if(newView!= null)
        {
            Center.sprite = newView.Center.sprite;
            Left.sprite = newView.Left.sprite;
            Right.sprite = newView.Right.sprite;
            Alone.sprite = newView.Alone.sprite;

            Center.transform.localPosition = newView.Center.transform.localPosition;
            Left.transform.localPosition = newView.Left.transform.localPosition;
            Right.transform.localPosition = newView.Right.transform.localPosition;
            Alone.transform.localPosition = newView.Alone.transform.localPosition;
        }
        
        // The pivot is stored before the switch, so an enum value outside the five cases is still
        // recorded but leaves every renderer as it was.
        this.pivot = pivot;
        switch (pivot)
        {
            case Pivot.Center:
                Center.enabled = true;
                Left.enabled = false;
                Right.enabled = false;
                Alone.enabled = false;
                break;
            case Pivot.Left:
                Center.enabled = false;
                Left.enabled = true;
                Right.enabled = false;
                Alone.enabled = false;
                break;
            case Pivot.Right:
                Center.enabled = false;
                Left.enabled = false;
                Right.enabled = true;
                Alone.enabled = false;
                break;
            // None is the only state that turns all four renderers off.
            case Pivot.None:
                Center.enabled = false;
                Left.enabled = false;
                Right.enabled = false;
                Alone.enabled = false;
                break;
            case Pivot.Alone:
                Center.enabled = false;
                Left.enabled = false;
                Right.enabled = false;
                Alone.enabled = true;
                break;
        }
	}
}
