/*
 * Makes each listed UIAnchor update once and then re-enables it; ChatScroll.Bind calls this after
 * filling a row.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnchorContainer:MonoBehaviour {
    
    public List<UIAnchor> Anchors;
    
    public AnchorContainer() {
    }
    
    public void UpdateAnchors() {
        for (int i = 0; i < Anchors.Count; i++) {
            Anchors[i].Update();
            Anchors[i].enabled = true;
        }
        return;
    }
}
