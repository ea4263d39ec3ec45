/*
 * On click, deletes all PlayerPrefs keys; no explicit Save follows.
 */
using UnityEngine;

public class ClearPlayerPrefsButton:MonoBehaviour {
    
    
    public ClearPlayerPrefsButton() {
    }
    
    public void OnClick()
    {
        PlayerPrefs.DeleteAll();
        return;
    }
}
