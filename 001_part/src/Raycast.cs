/*
 * Moves a marker to the surface under the mouse cursor and, while the left button is held, spawns
 * the selected prefab there at most once per 0.1 seconds. Space or Up Arrow cycles the selection
 * forward and Down Arrow cycles it back, with wraparound. writeThis shows the index. Each of the
 * two cooldowns counts down by frame time and blocks its action while above zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Raycast : MonoBehaviour
{		 
	public GameObject moveThis;
	public RaycastHit hit;
	public GameObject[] createThis;	
	public float cooldown;
	public float changeCooldown;
	public int selected; 
	public GUIText writeThis;
	private float rndNr; 
	
	public virtual void  Start ()
	{
		writeThis.text = (selected).ToString();
	}
	
	public virtual void  Update (){
		if(cooldown>0)
			cooldown -= Time.deltaTime;
			
		if(changeCooldown>0)
			changeCooldown -= Time.deltaTime;
				
 		
 		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
 		// If the ray hits nothing, the marker stays where it was and nothing spawns that frame.
 		if(Physics.Raycast (ray,out hit)){
 		moveThis.transform.position = hit.point;
		if(Input.GetMouseButton(0)){
			if(!(cooldown>0)){
				Instantiate(createThis[selected] ,moveThis.transform.position, moveThis.transform.rotation);
				cooldown = 0.1f;
				}
 		}
 		}
 		
 		if(Input.GetKeyDown("space")){
 			if(!(changeCooldown>0)){
 		selected += 1; 
 				// Wraps forward. With three prefabs, index 2 becomes 0.
 				if(selected>(createThis.Length-1)){
 					selected = 0;
 				}
 					writeThis.text = (selected).ToString();
 					changeCooldown = 0.1f;
 				}
            }
            
         if(Input.GetKeyDown (KeyCode.UpArrow)){
 			if(!(changeCooldown>0)){
 		selected += 1; 
 				if(selected>(createThis.Length-1)){
 					selected = 0;
 				}
 					writeThis.text = (selected).ToString();
 					changeCooldown = 0.1f;
 				}
            }   
            
         if(Input.GetKeyDown (KeyCode.DownArrow)){
 			if(!(changeCooldown>0)){
 		selected -= 1; 
 				if(selected<0){
 					// Wraps backward. Index 0 becomes the last index, for example 2 with three
 					// prefabs.
 					selected = createThis.Length-1;
 				}
 					writeThis.text = (selected).ToString();
 					changeCooldown = 0.1f;
 				}
            }              
	}
}
