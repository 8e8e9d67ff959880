/*
 * Init picks a platform-specific themes folder, makes sure it and a Default subfolder exist, and
 * stores every subfolder name in packNames before starting the _Init coroutine. _Init clears the
 * parent's children and lays out one prefab per name in a grid. Each button's UIRadioEvent calls
 * OnRadio on this object with its pack name, which runs _ChangeTheme. Init must run first, because
 * it also looks up themeManager.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.IO; 
using UnityEngine; 
 
public class TextureManager : MonoBehaviour 
{ 
	public GameObject panel; 
	public Transform parent; 
	public GameObject prefab; 
	public GameObject themeAction; 
	public int padding = 30;
	public int cpacing = 30;
	public int colums = 1;
	private String value; 
	private GameObject eventReceiver; 
	private String functionName; 
	private String path;
	public List<string> packNames;
	private GameObject themeManager;
	private string packPath;
	
	public void Init()
	{
		themeManager = GameObject.Find("ThemeManager");
		
		path = ThemesPath();
		
		if (!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
		
		// Because Default is always created, packNames holds at least one entry.
		if (!Directory.Exists(path + "/Default")) {
			Directory.CreateDirectory(path + "/Default");
		}
		
		DirectoryInfo info = new DirectoryInfo(path);
		
		DirectoryInfo[] subdirs = info.GetDirectories();
        
		packNames = new List<string>();
		
		foreach (DirectoryInfo directory in subdirs)
		{
		    packNames.Add(directory.Name);
			
			Debug.Log("Adding texture pack name " + directory.Name.ToString());
		}
		
		StartCoroutine(_Init());
	}
	
	/// <summary>
	/// The folder of the packs, where ThemeManager reads them too.
	/// </summary>
	public static string ThemesPath()
	{
		if (Application.platform == RuntimePlatform.Android) {
			
			return "/sdcard/BlockStory/Themes";
			
		} else {
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Block Story/Themes";
			
		}
	}
	
	IEnumerator _Init()
	{
		Helper.DestroyChildren(parent.gameObject, false);
		
		yield return new WaitForEndOfFrame();
		
		int v_position = 0, h_position = 0;
		int item = 1;
		foreach (string pack in packNames) {
				GameObject go = (GameObject)Instantiate(prefab);
				
				UILabel label = go.GetComponentInChildren<UILabel>();
				label.text = pack;
							
				UICheckbox checkbox = go.GetComponentInChildren<UICheckbox>();
				// Giving every checkbox the same radioButtonRoot puts them in one radio group, so
				// only one stays checked.
				checkbox.radioButtonRoot = transform;
				
				UIRadioEvent eventGenerator = go.GetComponentInChildren<UIRadioEvent>();
				eventGenerator.eventReceiver = this.gameObject;
				eventGenerator.functionName = "OnRadio";
				eventGenerator.value = pack;
								
				go.transform.parent = parent;
	            go.transform.localPosition = new Vector3(h_position, -v_position);
				go.transform.localScale = new Vector3(1,1,1);
				go.transform.localRotation = Quaternion.identity;
				
				// With colums 3 and cpacing and padding 30, items land at (0,0), (30,0) and
				// (60,0), then the row resets and item 4 goes to (0,-30).
				if (colums > item){
					h_position += cpacing;
				}
				else if (colums == item){
					h_position = 0;
					v_position += padding;
					item = 0;
				}
				item++;
		}
	}
	
	void OnRadio(string packName)
	{
		StartCoroutine(_ChangeTheme(packName));
	}
	
	IEnumerator _ChangeTheme(string packName)
	{
		// If no ThemeManager object was found in Init, nothing is applied or saved.
		if (themeManager != null){
			
			yield return new WaitForEndOfFrame();
			// The panel stays hidden while ChangeTexture is broadcast, with an end-of-frame wait
			// before and after.
			panel.SetActive(false);
			
			yield return new WaitForEndOfFrame();
			themeManager.BroadcastMessage("ChangeTexture", packName);
			
			yield return new WaitForEndOfFrame();
			panel.SetActive(true);
			
			// Store current packName
			ThemeManager.SetTheme(packName);
			
			// Ask for restart
			if (themeAction != null){
				// DontRequireReceiver means a missing AskRestart handler raises no error.
				themeAction.SendMessage("AskRestart", SendMessageOptions.DontRequireReceiver);
			}
		}
	}	
}
