/*
 * Lets the player ride a vehicle. Mounting hands the player's input controllers the vehicle's
 * motor and the Tools camera pivot, disables the player's motor, and registers the vehicle in
 * PlayerMounted. Unmounting undoes this. While ridden, the player is held on the saddle pivot.
 * After a delay with no look input, the player's view turns toward the vehicle's facing while it
 * moves. A polling coroutine plays the vehicle's sound while it is on water. The rider is
 * dismounted when health reaches zero. Subclasses can override the mount, unmount, audio and
 * LateUpdate steps.
 */
using UnityEngine;
using System.Collections;

public class Vehicle : MonoBehaviour {
    /// <summary>
    /// Seconds left before the view starts to realign. It resets to smoothRotationDelay while the
    /// player turns, and counts down to 0 otherwise.
    /// </summary>
    protected float time;
    public float smoothRotationDelay = 2.0f;
    public Transform saddlePivot;
    public float smoothRotationSpeed;

    protected GameObject player;
    protected CharacterAttributeScaled health;
    protected CharacterMotor playerMotor;
    protected CharacterMotor vehicleMotor;
    protected FPSInputController fpsController;
    protected TouchControl touchControl;
    protected MOGAInput mogaControl;
    protected Transform cameraPivot;
    protected Transform cameraPivotTransform;

    /// <summary>
    /// Derived from the shared PlayerMounted record, so at most one object counts as mounted at a
    /// time.
    /// </summary>
    public bool mounted {
        get {
            return PlayerMounted.mounted == gameObject;
        }
    }

    /// <summary>
    /// Caches the player, its health attribute, its input controllers and both camera transforms.
    /// The Player, PlayerHealth and Tools tagged objects must exist.
    /// </summary>
    protected virtual void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
        this.health = GameObject.FindGameObjectWithTag("PlayerHealth").GetComponent<CharacterAttributeScaled>();
        playerMotor = player.GetComponent<CharacterMotor>();
        vehicleMotor = GetComponent<CharacterMotor>();
        fpsController = player.GetComponent<FPSInputController>();
        touchControl = player.GetComponent<TouchControl>();
        mogaControl = player.GetComponent<MOGAInput>();
        cameraPivot = GameObject.FindGameObjectWithTag("Tools").GetComponent<Transform>();
        cameraPivotTransform = Camera.mainCamera.transform;
    }

    void OnClick() {
        OnMount();
    }

    /// <summary>
    /// Returns early if this vehicle is already ridden. The health subscription made here is
    /// removed in UnMount, so CheckHealth runs only while riding.
    /// </summary>
    protected virtual void OnMount() {
        if(mounted)
            return;
        
        fpsController.motor = vehicleMotor;
        touchControl.motor = vehicleMotor;
        mogaControl.motor = vehicleMotor;
        touchControl.cameraPivot = cameraPivot;
        fpsController.playerCamera = cameraPivot;
        mogaControl.playerCamera = cameraPivot;
        playerMotor.enabled = false;
        PlayerMounted.mounted = gameObject;
        time = smoothRotationDelay;
        StartCoroutine(UpdateAudio());
        health.OnValueChanged += CheckHealth;
    }

    /// <summary>
    /// Holds the disabled player motor still while riding.
    /// </summary>
    void FixedUpdate() {
        if(mounted) {
            playerMotor.movement.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Reverses OnMount and stops the audio coroutine. It does nothing unless this vehicle is the
    /// one mounted.
    /// </summary>
    protected virtual void UnMount() {
        if(!mounted) {
            return;
        }
        fpsController.motor = playerMotor;
        touchControl.motor = playerMotor;
        mogaControl.motor = playerMotor;
        touchControl.cameraPivot = cameraPivotTransform;
        fpsController.playerCamera = cameraPivotTransform;
        mogaControl.playerCamera = cameraPivotTransform;
        playerMotor.enabled = true;
        PlayerMounted.mounted = null;
        StopAllCoroutines();
        health.OnValueChanged -= CheckHealth;
    }

    /// <summary>
    /// Dismounts when the player's health reaches zero or below. The change amount is ignored.
    /// </summary>
    void CheckHealth(float adj) {
        if(health.value <= 0.0f) {
            UnMount();
        }
    }

    /// <summary>
    /// Checks once per second. The sound plays only while the vehicle swims, is ridden and audio is
    /// not muted; otherwise it stops. The object needs an audio component.
    /// </summary>
    protected virtual IEnumerator UpdateAudio() {
        while(true) {
            if(vehicleMotor.swimming.swimming && mounted && !NGUITools.mute) {
                if(!audio.isPlaying) {
                    audio.Play();
                }
            } else if(audio.isPlaying) {
                audio.Stop();
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    protected virtual void LateUpdate() {
        if(!mounted)
            return;

        Vector3 playerMountPosition = Vector3.zero;
        playerMountPosition.x = saddlePivot.position.x;
        playerMountPosition.y = saddlePivot.position.y;
        playerMountPosition.z = saddlePivot.position.z;
        // Slerp clamps its factor to 1, so after the first second the player is placed directly on
        // the saddle.
        player.transform.position = Vector3.Slerp(player.transform.position, playerMountPosition, Time.time);

        // With smoothRotationDelay 2, the countdown reaches 0 two seconds after the last look
        // input. It clamps at 0, so the exact equality test below can pass.
        if(InputLook.turning || touchControl.joystickRotation.turning) {
            time = smoothRotationDelay;
        } else if(!InputLook.turning && !touchControl.joystickRotation.turning) {
            time -= Time.deltaTime;
            if(time <= 0.0f)
                time = 0.0f;
        }
        if(time == 0.0f) {
            // Needs movement input. At smoothRotationSpeed 0, the default, the player does not
            // turn.
            if(vehicleMotor.GetDirection().sqrMagnitude >= 0.1f) {
                player.transform.rotation = Quaternion.Slerp(player.transform.rotation, transform.rotation, Time.deltaTime * smoothRotationSpeed);
            }
        }
    }
}
