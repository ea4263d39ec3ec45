/*
 * Forwards a list item's drag and press events to its InfiniteScroll, finding the scroll among its
 * parents at Start if none was assigned.
 */
using UnityEngine;

public class InfiniteScrollItem : MonoBehaviour
{
    public InfiniteScroll scroll;
    private void Start()
    {
        if (this.scroll == null)
        {
            this.scroll = NguiUtils.GetComponentInParents<InfiniteScroll>(gameObject);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        this.scroll.OnDrag(delta);
    }

    public void OnPress(bool isDown)
    {
        this.scroll.OnPress(isDown);
    }
}
