/*
 * A ScaleBase subclass for the log and inbox view. Start records the panel's four anchor offsets
 * before handing control to base.Start. Each SetScale call scales the background, tabs, close
 * button and scroll log in x and y. It also sets every panel anchor offset to its recorded value
 * times the scale, rounded up.
 */
using UnityEngine;

public class ScaleLogAndInbox : ScaleBase
{

    public Transform Bg;
    public Transform Tabs;
    public Transform CloseBtn;
    public Transform ScrollLog;
    public UIPanel panel;

    private float startTopAnchorPanel;
    private float startBottomAnchorPanel;
    private float startLeftAnchorPanel;
    private float startRightAnchorPanel;

    public override void Start()
    {
        // These are recorded before base.Start runs, so the stored offsets are the panel's values
        // from before that call and never already-scaled ones.
        startTopAnchorPanel = panel.topAnchor.absolute;
        startBottomAnchorPanel = panel.bottomAnchor.absolute;
        startLeftAnchorPanel = panel.leftAnchor.absolute;
        startRightAnchorPanel = panel.rightAnchor.absolute;
        base.Start();
    }

    public override void SetScale(float scale)
    {
        Bg.localScale = new Vector3(scale, scale, 1);
        Tabs.localScale = new Vector3(scale, scale, 1);
        CloseBtn.localScale = new Vector3(scale, scale, 1);
        ScrollLog.localScale = new Vector3(scale, scale, 1);

        // CeilToInt rounds toward positive infinity. For example, at scale 0.85 an offset of 10
        // becomes 8.5, giving 9, while -10 becomes -8.5, giving -8.
        panel.topAnchor.absolute = Mathf.CeilToInt(startTopAnchorPanel*scale);
        panel.bottomAnchor.absolute = Mathf.CeilToInt(startBottomAnchorPanel * scale);
        panel.leftAnchor.absolute = Mathf.CeilToInt(startLeftAnchorPanel * scale);
        panel.rightAnchor.absolute = Mathf.CeilToInt(startRightAnchorPanel * scale);
    }
}
