/*
 * Asks for a restart after a theme change. Yes quits the application, and no reopens myWindow
 * after Confirm restores the menu panels.
 */
using UnityEngine;

public class ThemeAction : MonoBehaviour {
	public MenuActions menuActions;
	public GameObject myWindow;
	
	public void AskRestart(){
		menuActions.Confirm (T.UI("Restart the game for the changes to take effect."),
			delegate {
				Application.Quit();
			}, () => {
				myWindow.SetActive(true);
			});
	}
}
