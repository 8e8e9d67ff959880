/*
 * Loads a name list from an XML text asset each time the component is enabled. It then labels the
 * NPC with its translated first name plus one random entry from that list.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class NPCNames : MonoBehaviour {

	public TextAsset nameList;
	public UILabel nameLable;
	
	XmlDocument xmlDoc;

	public ArrayList nameArray ;
	public string firstName;

	string lastName;

	void OnEnable()
	{
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(nameList.text);
		ParseXML();
	}

	void ParseXML()
	{
		// Scans the grandchildren of the document's first node and keeps the inner text of each
		// one named entry.
		XmlNodeList GoodsMessageList = xmlDoc.ChildNodes[0].ChildNodes;
		int i = 0;
		
		nameArray = new ArrayList();
		foreach (XmlNode GoodsMessage in GoodsMessageList)
		{
			XmlNodeList NodeMessage = GoodsMessage.ChildNodes;
			
			foreach (XmlNode node in NodeMessage)
			{
				if(node.Name=="entry")
					nameArray.Add( node.InnerText);
			}
			i++;
		}

				RandomName();

	}



	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index always falls inside
	/// nameArray when it has entries.
	/// </summary>
	public void RandomName() {

		if(nameLable != null) {
				nameLable.text = T.Mobs(firstName) + " " + nameArray[(Random.Range(0, nameArray.Count))];
		}
	}
}
