/*
 * Repeats a command while the widget is held. It can fire once on press, then after startDelay
 * seconds it fires each time more than tapPeriod seconds accumulate. If DeactivateOnDrag is set,
 * it pauses while a drag counts as active.
 */
using EZData;
using UnityEngine;

public class NguiOnTapDownBinding : NguiCommandBinding
{
    public float startDelay = 1f;
    public float tapPeriod = 0.5f;
    public bool TriggeredOnClick = true;
    public bool DeactivateOnDrag = false;

    /// <summary>
    /// With CheckByDelta, a drag counts only once this object's vertical position moves more than
    /// Delta from where the drag started.
    /// </summary>
    public bool CheckByDelta = false;
    public float Delta;

    private void Click(bool triggeredOnClick = false)
    {
        if (_command == null) return;
        _command.DynamicInvoke();
    }

    bool isDown;
    bool isDrag;
    private Vector3 coord;

    public void OnEnable()
    {
        isDown = false;
        currentTime = 0f;
    }

    void OnDragStart()
    {
        if (CheckByDelta)
        {
            coord = transform.position;
        }
        else
        {
            isDrag = true;
        }
    }
    void OnDrag()
    {
        if (CheckByDelta)
        {
            if (Mathf.Abs(coord.y - transform.position.y) > Delta)
            {
                isDrag = true;
            }
        }
    }

    void OnDragEnd()
    {
        isDrag = false;
    }

    void OnPress(bool isDown)
    {
        this.isDown = isDown;
        if (isDown)
        {
            currenstStartDelay = startDelay;
            currentTime = 0;
            if (TriggeredOnClick)
                Click();
        }
    }

    private float currentTime;
    private float currenstStartDelay;
    void Update()
    {
        // Equivalent to isDown && (!DeactivateOnDrag || !isDrag).
        bool canCheck = (isDown && ((DeactivateOnDrag && !isDrag) || !DeactivateOnDrag));
        if (canCheck)
        {
            if (currenstStartDelay > 0)
            {
                currenstStartDelay -= Time.deltaTime;
            }
            else
            {
                currentTime += Time.deltaTime;
                // On firing, the timer restarts from zero, so any excess over tapPeriod is
                // dropped. With startDelay 1 and tapPeriod 0.5, repeats begin just after 1.5 s and
                // then come roughly every half second.
                if (currentTime > tapPeriod)
                {
                    currentTime = 0;
                    Click(true);
                }
            }
        }
    }
}
