using UnityEngine;

/// <summary>
/// Opens a pet's inventory and shows its name. The first time the button is enabled for a pet type,
/// the rename panel opens. Awake finds the PetNames and Inventory components through the "Tools"
/// and "Settings" tags, so those objects must exist before this wakes.
/// </summary>
public class PetInventoryButton : MonoBehaviour
{
	public PetNames.Type type;
	public InventoryStorage petInventory;
	public UILabel nameLabel;
	private PetNames petNames;
	private Inventory inventory;
	
	void Awake()
	{
		petNames = GameObject.FindWithTag ("Tools").GetComponent<PetNames> ();
		inventory = GameObject.FindWithTag ("Settings").GetComponent<Inventory> ();
	}
	
	void OnEnable()
	{
		// The "<type>_Rename" flag is set to 1 before the panel opens, so the prompt appears only
		// once per character profile.
		if (CharPrefs.Current ().GetInt (type.ToString()+"_Rename", 0) == 0)
		{
			CharPrefs.Current ().SetInt (type.ToString()+"_Rename", 1);
			PetNames.current = type;
			
			this.inventory.ShowPetNamePanel ();
		}
	}
	
	void Start ()
	{
		ReloadNames ();
	}
	
	void OnClick ()
	{
		Debug.Log ("Opening " + nameLabel.text + " Inventory");
        GameObject obj = GameObject.FindGameObjectWithTag ("Weapon");
        // Clicks are ignored while a weapon-tagged object is active.
        if (obj != null && obj.active) return;
		// PetNames.current tells the shared name and inventory dialogs which pet they are acting
		// on.
		PetNames.current = type;
		inventory.petNameWindowLabel.text = PetNames.GetPetName(type);
		inventory.petNameInvLabel.text = PetNames.GetPetName(type);
		
		inventory.ShowPetInventoryDialog (petInventory);
	}
	
	/// <summary>
	/// Save handler for the rename panel: it stores the new name, then refreshes this label.
	/// </summary>
	void OnExitSave()
	{
		petNames.OnChangePetName ();
		ReloadNames ();
	}
	
	void OnExit()
	{
		inventory.GameMode();
	}
	
	public void ReloadNames ()
	{
		nameLabel.text = PetNames.GetPetName(type);
	}
}
