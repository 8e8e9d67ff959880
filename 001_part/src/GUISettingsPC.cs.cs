/*
 * Runs the pause menu as an immediate-mode GUI, driven by three flags: gameMode, optionsMode and
 * graphicOptionsMode. Escape during play opens the options screen and broadcasts PauseGame to the
 * Player-tagged object; Resume broadcasts ResumeGame. The graphics screen changes the quality
 * level, the shader maximumLOD values, the view distance and the chunk load distances. View
 * distance reaches the camera every frame through Update, while chunk distances reach the
 * Terrain-tagged object only when Apply is pressed. The menu also reads and writes showMode on the
 * CompasCircle that RequireComponent keeps on the same object.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CompasCircle))] 
public class GUISettingsPC : MonoBehaviour
{

    /// <summary>
    /// Fetched in Start, so OnGUI's compass toggle depends on Start having run first.
    /// </summary>
    CompasCircle compas;
	public Shader earthShader;
	public Shader waterShader;
	public Shader selectorShader;

	/// <summary>
	/// Applied to the main camera's far clip plane on every frame; the slider keeps it between 10
	/// and 300.
	/// </summary>
	private float fielwiev = 300;
	/// <summary>
	/// Slider range is 20 to 250; the value is held here and sent to the terrain only when Apply is
	/// pressed.
	/// </summary>
	private int horDistance = 150;
	/// <summary>
	/// Slider range is 20 to 150; like horDistance, it takes effect only on Apply.
	/// </summary>
	private int verDistance=100;

	/// <summary>
	/// Each transition sets one flag false and another true, so exactly one screen is active at a
	/// time.
	/// </summary>
	private bool gameMode = true;
	private bool graphicOptionsMode;
	private bool optionsMode;
	
	public virtual void  Start ()
	{
	    compas = (CompasCircle) GetComponent(typeof(CompasCircle));
		// Start sets each shader to the top of its slider range (500, 400, 400), so every session
		// begins at the highest allowed detail.
		earthShader.maximumLOD = 500;
		waterShader.maximumLOD = 400;
		selectorShader.maximumLOD = 400;
	}

	public virtual void  Update (){
		// Runs every frame, so moving the view-distance slider takes effect at once without an
		// Apply step.
		Camera.main.farClipPlane = fielwiev;
	}

	public virtual void  OnGUI (){
		// gameMode is cleared immediately, so holding Escape, or several OnGUI calls in one frame,
		// pauses only once.
		if (gameMode && Input.GetKey(KeyCode.Escape))
		{
				gameMode = false;
				optionsMode = true;
				GameObject.FindWithTag("Player").BroadcastMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
		}
		
		if (optionsMode){
			GUILayout.BeginHorizontal();
			// Both button dimensions use screen height with integer division; at a height of 1080,
			// each button is 270 by 108 pixels.
			if (GUILayout.Button("Resume", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10))){
					gameMode = true;
					optionsMode = false;
					GameObject.FindWithTag("Player").BroadcastMessage("ResumeGame", SendMessageOptions.DontRequireReceiver);	
			}

			if (GUILayout.Button("Graphics Options", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10)))
			{
				optionsMode = false;
				graphicOptionsMode = true;
			}			
		
			GUILayout.EndHorizontal(); 
			
			GUILayout.BeginHorizontal(); 						
			if (GUILayout.Button("Exit Game", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10)))
				Application.Quit();
			GUILayout.EndHorizontal();
		}	
		
		if (graphicOptionsMode){
			GUILayout.BeginHorizontal("box"); 
			if (GUILayout.Button("<< Back", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10)))
			{
					optionsMode = true;
					graphicOptionsMode = false;
			}
				
			if (GUILayout.Button("Low Quality", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10)))
				QualitySettings.SetQualityLevel(0);
					
			if (GUILayout.Button("Good Quality", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10)))
				QualitySettings.SetQualityLevel(5);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.height/4), GUILayout.Height(Screen.height/10))){
					// Sends the current slider values first, then SetVisibleRadius.
					// DontRequireReceiver means a missing handler raises no error.
					GameObject.FindWithTag("Terrain").SendMessage("ApplyHorDistance", horDistance, SendMessageOptions.DontRequireReceiver);
					GameObject.FindWithTag("Terrain").SendMessage("ApplyVerDistance", verDistance, SendMessageOptions.DontRequireReceiver);			
					GameObject.FindWithTag("Terrain").SendMessage("SetVisibleRadius", SendMessageOptions.DontRequireReceiver);	
			}	
				GUILayout.EndHorizontal();

			
			GUILayout.BeginHorizontal("box");	
			compas.showMode = GUILayout.Toggle(compas.showMode, "Show Compass");
			GUILayout.EndHorizontal();

			GUILayout.BeginVertical("box");		
			GUILayout.Label ("View Distance " + fielwiev +" Meters");	
			fielwiev = GUILayout.HorizontalSlider (fielwiev, 10f, 300f);		

			GUILayout.Label ("Terrain Quality " + earthShader.maximumLOD);	
			// The slider returns a float; the int cast truncates it, for example 437.8 becomes
			// 437.
			earthShader.maximumLOD  = (int)GUILayout.HorizontalSlider (earthShader.maximumLOD, 200f, 500f);	

			GUILayout.Label ("Water Quality " + waterShader.maximumLOD);	
			waterShader.maximumLOD  = (int)GUILayout.HorizontalSlider (waterShader.maximumLOD, 200f, 400f);

		 	GUILayout.Label ("Selector Quality " + selectorShader.maximumLOD);	
			selectorShader.maximumLOD  = (int)GUILayout.HorizontalSlider (selectorShader.maximumLOD, 100f, 400f);						

			GUILayout.Label ("Chunks Horisontal Load Distance " + horDistance +" Meters");	
			// The cast truncates here too, so the label always shows whole meters.
			horDistance = (int)GUILayout.HorizontalSlider (horDistance, 20, 250);	

			GUILayout.Label ("Chunks Vertical Load Distance " + verDistance +" Meters");	
			verDistance = (int)GUILayout.HorizontalSlider (verDistance, 20, 150);

			GUILayout.Label ("Click Apply button to apply Chunks Distance settings");					
			GUILayout.EndVertical();					
		}		
	}


}
