using UnityEngine;
using System;

/// <summary>
/// A click stores a new random GUID under the shared key, so the next read of that key sees a new
/// profile id.
/// </summary>
public class NewProfileRequester : MonoBehaviour {
    public static string GENERATED_PLATFORM_ID_PLAYERPREFS_KEY = "GeneratedPlatformID";
    
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    
    void OnClick() {
        string t = Guid.NewGuid().ToString();
        string facebookPrefsKey = GENERATED_PLATFORM_ID_PLAYERPREFS_KEY;
        // This overwrites any earlier id, and the old profile can no longer be reached through
        // this key.
        PlayerPrefs.SetString(facebookPrefsKey, t);
        return;
    }
}
