/*
 * Switches the player's input between gamepad look and touch look as controllers come and go.
 * Start subscribes EnableMoga and DisableMoga to the MogaManager events, and it starts a coroutine
 * that checks joystick names every three seconds for generic pads. EnableMoga enables the look
 * components that match the version, disables touch control, raises OnController(true) and updates
 * the sprites and label. DisableMoga disables every gamepad look, restores the saved touch scheme
 * and raises OnController(false).
 */
using UnityEngine;
using System.Collections;

public class ControllerCheck : MonoBehaviour {
	
	public MOGAInput input;
	public MogaManager moga;
	public MOGALook[] mogaLook;
	public ControllerLook[] controllerLook;
	public TouchLook[] touchLook;
	public TouchControl touchControl;
	public UISlicedSprite sprite;
	public UISlicedSprite settingsSprite;
	public UILabel lable;
	public delegate void OnControllerDelegate(bool connected);
	public static event OnControllerDelegate OnController = null;
	private bool showOnConnect = true;
	
	/// <summary>
	/// Version code for a non-MOGA joystick. EnableMoga treats 0 as Pocket and 1 as Pro.
	/// </summary>
	private int CONTROLLER_GENERIC = 3;

	private static bool hasStandardController {
		get {
			var joysticks = Input.GetJoystickNames();
			foreach(string name in joysticks){
				// Blank names and the "ats_input" entry are skipped, so they never count as a
				// controller.
				if(!string.IsNullOrEmpty(name) && name != "ats_input")
					return true;
			}
			return false;
		}
	}

	public static bool hasController {
		get {
			return hasStandardController || MogaManager.isMogaConnected;
		}
	}
	
	// Use this for initialization
	void Start () {
		var str = Input.GetJoystickNames();
		for(int i = 0; i < str.Length; i++){
			Debug.Log("Found controller "+str[i]);	
		}

		moga.MogaConnected += EnableMoga;
		moga.MogaDisconnected += DisableMoga;

		StartCoroutine(CheckController());
	}

	IEnumerator CheckController() {
		// Remembers the last result, so EnableMoga or DisableMoga runs only when a pad appears or
		// disappears, not on every check.
		bool controllerFound = false;

		while(true){
			bool standardController = hasStandardController;
			if(standardController && !controllerFound){
				controllerFound = true;
				EnableMoga(CONTROLLER_GENERIC);
			}
			else if(!standardController && controllerFound){
				controllerFound = false;
				DisableMoga();
			}
			yield return new WaitForSeconds(3);
		}
	}
	
	string GetControllerName() {
		foreach(var str in Input.GetJoystickNames()){
			if(str != null && str != string.Empty && str != "ats_input")
				return str;
		}
		return T.UI("Controller Connected");
	}
	
	void EnableMoga(int version){
		Debug.Log("Begin enabling moga");
		// -1 is Unity's SleepTimeout.NeverSleep, and DisableMoga restores -2, which is
		// SystemSetting.
		Screen.sleepTimeout = -1;
		if(OnController != null)
			OnController(true);
		// Any version except the generic code enables the MOGA looks, and the generic code enables
		// the ControllerLook components instead.
		if(version != CONTROLLER_GENERIC)
		foreach(var look in mogaLook)
			look.enabled = true;
		else foreach(var look in controllerLook)
			look.enabled = true;
			
		foreach(var look in touchLook)
			look.enabled = false;
		touchControl.enabled = false;
		input.enabled = true;
		
		if(version == 0){
			if(showOnConnect) SendMessage("ShowMogaWindow",SendMessageOptions.DontRequireReceiver);
			
			sprite.spriteName = "Pocket";
			settingsSprite.spriteName = "Pocket";
			lable.text = T.UI("MOGA Pocket Connected");
			
		}else if(version == 1){
			if(showOnConnect) SendMessage("ShowMogaWindow",SendMessageOptions.DontRequireReceiver);
			sprite.spriteName = "Pro";
			settingsSprite.spriteName = "Pro";
			lable.text = T.UI("MOGA Pro Connected");
		}else if(version == CONTROLLER_GENERIC){
			if(showOnConnect) SendMessage("ShowMogaWindow",SendMessageOptions.DontRequireReceiver);
			sprite.spriteName = "Pro";
			settingsSprite.spriteName = "Pro";
			lable.text = GetControllerName();
		}
		Debug.Log("Done Enabling controller");
	}
	
	private void ResetControls(){ 
		// Saved scheme 0 enables touch look, 1 tilt rotation and 2 joystick rotation. Any other
		// value leaves all three off.
		int controls =PlayerPrefs.GetInt("RotationControl", 0);
		GameObject player = GameObject.FindWithTag("Player");
		TouchControl tControl = player.GetComponent<TouchControl>();
		foreach(var look in touchLook)
			look.enabled = controls == 0;
		tControl.tiltRotation = controls == 1;
		tControl.joyRotation = controls == 2;
	}
	
	void DisableMoga(){
		Screen.sleepTimeout = -2;
		if(OnController != null)
			OnController(false);
		foreach(var look in mogaLook)
			look.enabled = false;
			
		foreach(var look in controllerLook)
			look.enabled = false;
			
		ResetControls();
		touchControl.enabled = true;
		input.enabled = false;
		
		SendMessage("GameMode", SendMessageOptions.DontRequireReceiver);
	}
	
	void CloseMogaWindow(){
		SendMessage("GameMode", SendMessageOptions.DontRequireReceiver);
	}

	void ShowKeys(bool isActive){
		// When false, EnableMoga no longer sends ShowMogaWindow on connect.
		showOnConnect = isActive;
	}
}
