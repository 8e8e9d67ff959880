/*
 * Keeps two labels in step with the Boxit client's link state and raises LoginEvent or LogoutEvent
 * to match. Enabling the component, or a successful link, fetches the account info. Every failure
 * path and an explicit unlink end in OnUnlink, so the red logged-out display is the fallback
 * state.
 */
using UnityEngine;
using System.Collections;

public class DropboxLogin : MonoBehaviour {
	
	public Boxit.BoxitClient client;
	public UILabel label;
	public UILabel loginLogout;
	
	void OnEnable() {
		if(client.IsLinked) {
			StartCoroutine(RefreshAccount());
		} else {
			OnUnlink();
		}
	}
	
	/// <summary>
	/// Works as a toggle: a linked client is unlinked at once; otherwise the link flow runs as a
	/// coroutine and reports back through LinkSuccess or LinkFailure.
	/// </summary>
	void ToogleLogin() {
		
		if(client.IsLinked) {
			client.Unlink();
			OnUnlink();
		} else {
			StartCoroutine(client.Link(LinkSuccess, LinkFailure));
		}
	}
	
	void LinkSuccess(Boxit.oAuthToken token) {
		Debug.Log("Successfully linked");
		StartCoroutine(RefreshAccount());
	}
	
	void LinkFailure(string error) {
		OnUnlink();
	}
	
	/// <summary>
	/// This method has no yield of its own, so the log runs as soon as it is called; the coroutine
	/// that actually runs is the client's GetAccountInfo.
	/// </summary>
	IEnumerator RefreshAccount() {
		Debug.Log("Getting account info");
		return client.GetAccountInfo(Success, Fail);
	}
		
	void Success(Boxit.AccountInfo accountInfo) {
		Debug.Log("Got account info");
		
		loginLogout.text = T.UI("Logout");
		label.text = accountInfo.Display_Name;
		label.color = Color.green;
		
		// The null check avoids an exception when nothing is subscribed.
		if (LoginEvent != null) {
			LoginEvent();
		}
	}
	
	void Fail(string error) {
		Debug.Log(error);
		OnUnlink();
	}
	
	void OnUnlink() {
		Debug.Log("Unlinked app");
		loginLogout.text = T.UI("Login");
		label.text = T.UI("Not logged in");
		label.color = Color.red;
		
		if (LogoutEvent != null) {
			LogoutEvent();
		}
	}
	
	public delegate void LoginDelegate();
	public delegate void LogoutDelegate();
	
	public event LoginDelegate LoginEvent;
	public event LogoutDelegate LogoutEvent;
}
