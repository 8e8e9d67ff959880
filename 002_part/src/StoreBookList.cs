/*
 * Builds one radio checkbox per creative category except Hide, laid out in colums columns. Each is
 * wired to OnRadio, so choosing it reloads storeBook with that category. The first entry built
 * starts checked, becomes the default selection and loads its category at once. Enabling the
 * object again restores the UI selection to it.
 */
using UnityEngine;

public class StoreBookList : MonoBehaviour
{

	public void ClearChildren()
	{
		Transform t = transform;
		// Destroy is deferred, so childCount stays the same during the loop and every child is
		// visited.
		for (int i = 0; i < t.childCount; i++) {
			Destroy(t.GetChild(i).gameObject);
		}
	}


	public StoreBook storeBook;

	public GameObject prefab;
	public string value;
	public GameObject eventReceiver;
	public string functionName;
	public int padding = 30;
	public int cpacing = 30;
	public int colums = 1;
	private int checkedItem = 0;
	private GameObject first;

	void Start()
	{
		Init();
	}
	/// <summary>
	/// j grows by cpacing along a row. After colums entries it resets to 0 and i grows by padding,
	/// so rows go downward. For example, colums 2 with spacing 30 places entries at (0,0), (30,0),
	/// (0,-30), (30,-30).
	/// </summary>
	private void Init()
	{
		ClearChildren();
		int i =0;
		int j =0;
		int tempSerial =1;
		foreach (object enumItem in System.Enum.GetValues(typeof(InvBaseItem.CreativeCategory)))
		{
			if (enumItem.ToString() != "Hide"){
				GameObject go = (GameObject)Instantiate (prefab);
				go.transform.parent = this.transform;
				go.transform.localPosition = new Vector3 (j,-i,0);
				go.transform.localScale = new Vector3(1,1,1);
				go.transform.localRotation = Quaternion.identity;

				if (colums > tempSerial){
					j=j+cpacing;
				} else if (colums == tempSerial){
					j=0;
					i=i+padding;
					tempSerial=0;
				}

				UILabel UILabelCheckbox = go.GetComponentInChildren<UILabel> ();
				UILabelCheckbox.text = enumItem.ToString();
				UICheckbox uiCheckbox = go.GetComponentInChildren<UICheckbox>();
				uiCheckbox.radioButtonRoot = this.transform;
				// checkedItem counts built entries, so only the first category that is not Hide is
				// preselected and loaded.
				if (checkedItem == 0){
					uiCheckbox.startsChecked = true;
					UIAutoButtonKey uiAutoButtonKey = go.GetComponent<UIAutoButtonKey>();
					uiAutoButtonKey.defaultSelected = true;
					first = go;
					storeBook.LoadItems(enumItem.ToString());
				}

				UIRadioEvent uiCheckboxEvent = go.GetComponentInChildren<UIRadioEvent> ();
				uiCheckboxEvent.eventReceiver = this.gameObject;
				uiCheckboxEvent.functionName = "OnRadio";
				// The category name stored here is the value OnRadio receives and passes to
				// LoadItems.
				uiCheckboxEvent.value = enumItem.ToString();
				tempSerial++;
				checkedItem++;
			}
		}
		UICamera.selectedObject = first;
	}

	private void OnEnable(){
		if (first!= null){
			UICamera.selectedObject = first;
		}
	}

	private void OnRadio(string value){
		storeBook.LoadItems(value);
	}
}
