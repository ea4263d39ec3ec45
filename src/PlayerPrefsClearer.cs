/*
 * On click, deletes all PlayerPrefs keys, writes the change to disk and logs a warning.
 */
using UnityEngine;

public class PlayerPrefsClearer:MonoBehaviour {
    
    
    public PlayerPrefsClearer() {
    }
    
    public void OnClick() {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Debug.LogWarning("Player Prefs Cleared!");
        return;
    }
}
