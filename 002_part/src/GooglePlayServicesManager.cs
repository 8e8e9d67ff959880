/*
 * Activates the Play Games platform and starts signing in the local user when the object awakes.
 * The sign-in callback stores success in a flag that is reached through the static instance.
 */
using UnityEngine;

using GooglePlayGames;
using Blocksters;
using Blocksters.Terrain;

public class GooglePlayServicesManager : MonoBehaviour {

    public static GooglePlayServicesManager instance;

    protected bool _initialized = false;
    /// <summary>
    /// Reading or writing this before Awake has set instance dereferences null.
    /// </summary>
    public static bool initialized {
        get { return instance._initialized; }
        set { instance._initialized = value; }
    }

    void Awake() {
        instance = this;
        PlayGamesPlatform.Activate();
		Debug.Log("GPGS: authenticate user");
            Social.localUser.Authenticate((bool success) => {
                _initialized = success;
                if (_initialized)// handle success or failure
                    Debug.Log("GPGS: user authenticated successfully");
                else 
                    Debug.LogWarning("GPGS: failed to authenticate user");
            });
    }
}
