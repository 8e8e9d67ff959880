/*
 * Runs the main menu's world actions: it creates or loads a world through worldManager, stores the
 * returned persistence in TerrainLoader.GlobalPersistence, and starts the play scene behind a fade
 * and a loading screen. Creation and loading errors are caught and shown in the exception panel,
 * so they never leave these methods. Confirm hides the three menu panels and shows the question
 * dialog. Either answer first restores each panel's earlier active state and then runs the
 * caller's action. A reset asks first and then wipes all PlayerPrefs.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class MenuActions : MonoBehaviour
{	
	public GameObject mainGamePanel;
	public GameObject settingsGamePanel;
	public GameObject profilesGamePanel;
	public GameObject profileNameGamePanel;
	public GameObject loadingScreen;
	public GameObject backSound;
	
	public UILabel worldName;
	public UILabel worldSeed;
	public UICheckbox worldTypeStory;
	public UICheckbox worldTypeCreative;
	public UICheckbox worldTypeHardcore;
	
	public GameObject exeption;
	public UILabel exeptionMessage;
	
	public WorldManager worldManager;
	public GameObject unlockWindow;
	public UIWorldStorage worldList;
	public GameObject[] target;
	public string targetMethod;

	public UIConfirm question;
	public GameObject progressBar;
	public GameObject hintPrefab;
	public GameObject tweenWorld;

	private bool loading;

	/// <summary>
	/// Kill ends the process at once, so nothing placed after it runs.
	/// </summary>
	public void Exit()
	{
		mainGamePanel.SetActive(false);
		Process.GetCurrentProcess().Kill();
	}

	public void ShowError(string text)
	{
		unlockWindow.SetActive(false);
		exeption.SetActive(true);
		exeptionMessage.text = text;
	}

	public void LoadPlayScene(){
		profilesGamePanel.SetActive(false);
		profileNameGamePanel.SetActive(false);

		backSound.audio.clip = null;
		// The progressBar is handed to the fade loader, and a hint object is spawned at this
		// object's position.
		LevelLoadFade.FadeAndLoadLevel("PlayingMobile", Color.black, 2.0f, 2.0f,progressBar);
		Instantiate(hintPrefab,transform.position,transform.rotation);

		// iTween.FadeFrom animates loadingScreen from alpha 0 up to its current alpha over 2
		// seconds, starting at once.
		Hashtable ht = new Hashtable();
		ht.Add("alpha", 0);
		ht.Add("time", 2f);
		ht.Add("delay", 0);
		iTween.FadeFrom(loadingScreen,ht);
		loadingScreen.SetActive(true);
	}

	/// <summary>
	/// Delegates to createWorld; it is private, so Unity messaging or callbacks are the only way to
	/// reach it.
	/// </summary>
	private void NewWorld(){
		createWorld();
	}
	
	private WorldManager.WorldDescription desc;
	
	private void createWorld(){
		try {
			IWorldPersistence persistance;
			// Story is the default, so with no box checked the world is still Story. The boxes are
			// tested in order, so Story wins if several are checked.
			WorldMode mode = WorldMode.Survival;

			if(worldTypeStory.isChecked){
				mode = WorldMode.Survival;
			}else if(worldTypeCreative.isChecked){
				mode = WorldMode.Creative;
			}else if(worldTypeHardcore.isChecked){
				mode = WorldMode.Hardcore;
			}

			persistance = worldManager.Create(worldName.text, worldSeed.text, mode);
			
			// The "version" key is written into the new world before it is made global.
			persistance.Save("version", "2");
			TerrainLoader.GlobalPersistence = persistance;
			
			tweenWorld.SetActive(true);
			tweenWorld.SendMessage("OnActivate", true);

			profilesGamePanel.SetActive(true);
			profilesGamePanel.SendMessage("OnActivate", true);
		} catch (Exception e) {
			UnityEngine.Debug.LogError(e);
			exeption.SetActive(true);
			exeptionMessage.text = e.Message;
			return;
		}
		// Only after a successful creation is targetMethod sent to every non-null target.
		// DontRequireReceiver keeps targets that have no such method from raising an error.
		if(target != null){
			foreach(GameObject go in target){
				if(go != null)
					go.SendMessage(targetMethod,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void DisableTweenWorld(){
		tweenWorld.SetActive(false);
	}
	
	/// <summary>
	/// On failure GlobalPersistence is left unchanged and the error text is shown.
	/// </summary>
	public void LoadWorld(string worldName){
		try {
			IWorldPersistence persistence = worldManager.Load(worldName);
			TerrainLoader.GlobalPersistence = persistence;
		} catch (Exception e) {
			UnityEngine.Debug.LogError(e);
			exeption.SetActive(true);
			exeptionMessage.text = e.Message;
		}
	}

	public void Ok(){
		exeption.SetActive(false);
	}

	/// <summary>
	/// Single-button form: it builds the full dialog with an empty no-action and then swaps the yes
	/// and no buttons for OK.
	/// </summary>
	public void Confirm(string message, Action okMethod){
		Confirm(message, okMethod, delegate {} );
		question.noButton.gameObject.SetActive(false);
		question.yesButton.gameObject.SetActive(false);
		question.okButton.gameObject.SetActive(true);
	}

	public void Confirm(string message, Action yesMethod, Action noMethod){
		// The active states are captured before hiding, so closing the dialog restores exactly the
		// panels that were visible. Panels that were already hidden stay hidden.
		bool mainActive = mainGamePanel.activeSelf;
		bool profilesActive = profilesGamePanel.activeSelf;
		bool settingsActive = settingsGamePanel.activeSelf;

		mainGamePanel.SetActive(false);
		profilesGamePanel.SetActive(false);
		settingsGamePanel.SetActive(false);

		question.gameObject.SetActive(true);
		question.label.text = message;
		question.noButton.gameObject.SetActive(true);
		question.yesButton.gameObject.SetActive(true);
		question.okButton.gameObject.SetActive(false);
		// Each handler restores the panels and hides the dialog before it calls the action, so the
		// action is free to open another dialog.
		question.OnNo = delegate {
			mainGamePanel.SetActive(mainActive);
			profilesGamePanel.SetActive(profilesActive);
			settingsGamePanel.SetActive(settingsActive);

			question.gameObject.SetActive(false);
			noMethod.Invoke();
		};
		question.OnYes = delegate {
			mainGamePanel.SetActive(mainActive);
			profilesGamePanel.SetActive(profilesActive);
			settingsGamePanel.SetActive(settingsActive);

			question.gameObject.SetActive(false);
			yesMethod.Invoke();
		};
	}

	// WorldRemuver closes the question when a world is deleted, or fails to be (Ex).
	private void HideQuestion(){ question.gameObject.SetActive(false); }
	private void HideQuestionEx(){ HideQuestion(); }

	private void ShowResetQuestion(){
		string question = T.UI("Are you sure you want to reset all\nPlayer progress and settings?\n\nThis cannot be undone!!!");
		// Declining does nothing beyond closing the dialog.
		Confirm(question, DoReset, delegate {
		});
	}
	
	private void DoReset()
	{
		UnityEngine.Debug.LogWarning("Deleting Player Prefs");
		// DeleteAll removes every PlayerPrefs key, player progress and settings alike.
		PlayerPrefs.DeleteAll();
	}
}
