/*
 * Shows the title screen and unlocks the cursor whenever enabled, then on Start gets the current
 * Android activity, queues its gamepad hint and sets the QR backdrop, which reuses that activity.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    public static SplashScreen _instance;

    public GameObject titleScreen;
    public GameObject news;
    public GameObject QRBG;

    AndroidJavaClass jc;
    AndroidJavaObject jo;



    public static SplashScreen Instance {
        get {
            return _instance;
        }
    }

    private void Awake() {	_instance = this; }

    private void Start ()
    {
        //将gpad安装时的提示，放到开始界面，而且只进行一次。
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // The hint is posted to the activity's UI thread, not run on Unity's thread.
        jo.Call("runOnUiThread",  new AndroidJavaRunnable(() => {
                UnityEngine.Debug.Log(" ------------- DDDD connectGamepadTip");
                jo.Call("connectGamepadTip");
        }));

        // OnEnable runs before Start, so the title screen is already active here.
        SHowQR();
    }


	private void OnEnable()
	{
		SwitchToTitleScreen();
	}

	private void SwitchToTitleScreen()
	{
		titleScreen.SetActive(true);
        UICustomCursor.current.Locked = false;
    }
    public bool CanShowQR(){

        // jo is assigned only in Start, so this needs Start to have run.
        bool can = jo.Call<bool>("isShowQR");
        Debug.Log(" ------------- DDDD CanShowQR()" + can);
        return can;
    }
    public void SHowQR(){

        // When showing is not allowed, QRBG keeps its current state.
        if(CanShowQR()){

            if (titleScreen.gameObject.activeSelf )
            {
                QRBG.SetActive(true);
            }
            else
            {
                QRBG.SetActive(false);
            }
        }

    }


}
