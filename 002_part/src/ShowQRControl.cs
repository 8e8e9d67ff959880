/*
 * Start caches the Android activity, and SHowQR then asks it through a Java call and copies the
 * controller object's active state onto the QR panel.
 */
using UnityEngine;

public class ShowQRControl  :MonoBehaviour{
	public GameObject QRbg;
	public GameObject mMoga;
	private AndroidJavaClass jc;
	/// <summary>
	/// Assigned only in Start, so CanShowQR needs Start to have run first.
	/// </summary>
	private AndroidJavaObject jo;
	// Use this for initialization
	void Start () {
		jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		SHowQR ();
	}

	public bool CanShowQR(){
		bool result = jo.Call<bool> ("isShowQR");
		Debug.Log(" ------------- DDDD CanShowQR()" + result);
		return result;
	}

	public void SHowQR(){
		// When the answer is no, QRbg keeps its current state instead of being hidden.
		if (CanShowQR()) {
			if(mMoga.gameObject.activeSelf){
				QRbg.SetActive(true);
			}else{
				QRbg.SetActive(false);
			}
		}
	}
}
