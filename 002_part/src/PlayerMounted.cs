/*
 * Keeps the single global record of what the player is riding. Mount and Vehicle set it and test
 * against it. Setting it toggles the unmount button, gives the player two seconds of immortality,
 * and hides or restores the hand tools. Only a mount raises OnMounted. Start must have run before
 * the setter is used, because the setter relies on the player instance and health controller
 * cached there.
 */
using UnityEngine;
using System;

public class PlayerMounted : MonoBehaviour {
    static PlayerMounted player;
    static PlayerHealth healthController;
    public static GameObject unmountButton;
    static GameObject _mounted;
    public static event Action<GameObject> OnMounted;

    /// <summary>
    /// True whenever any object is registered as mounted.
    /// </summary>
    public static bool isMounted {
        get {
            return mounted != null;
        }
    }

    public static GameObject mounted {
        get {
            return _mounted;
        }
        set {
            _mounted = value;
            if(unmountButton != null) {
                unmountButton.SetActive(isMounted);
            }
            // Applies on every change, mounting or dismounting alike.
            healthController.ImmortalForSec(2.0f);
            if(isMounted) {
                // Shrinks each hand tool's visuals to zero while riding. Dismounting restores each
                // tool's defaultSize, which must be set in the inspector.
                foreach(HandTools tool in player.tools) {
                    tool.visuals.transform.localScale = Vector3.zero;
                }
                if(OnMounted != null) {
                    OnMounted(_mounted);
                }
            } else {
                foreach(HandTools tool in player.tools) {
                    tool.visuals.transform.localScale = tool.defaultSize;
                }
            }
        }
    }

    [Serializable]
    public class HandTools {
        /// <summary>
        /// The tool's visible object and the scale to restore after dismounting.
        /// </summary>
        public GameObject visuals;
        public Vector3 defaultSize;
    }
    public GameObject button;
    public HandTools[] tools;

    void Start() {
        player = this;
        unmountButton = button;
        healthController = gameObject.GetComponent<PlayerHealth>();
    }

    /// <summary>
    /// Asks the ridden object to dismount by message. Its UnMount clears mounted again through the
    /// setter.
    /// </summary>
    public static void UnMount() {
        if(_mounted != null) {
            _mounted.SendMessage("UnMount");
        }
    }
}
