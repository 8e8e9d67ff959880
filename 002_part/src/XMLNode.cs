/*
 * Looks up values in a tree of XMLNode tables and XMLNodeList lists, following a path of names
 * separated by '>'.
 */
using UnityEngine;
using System.Collections;

public class XMLNode : Hashtable {

	public XMLNodeList GetNodeList(string path) {
		// These hard casts throw when the path ends on another kind of value, where GetValue
		// returns null instead.
		return (XMLNodeList)GetObject(path);
	}

	public XMLNode GetNode(string path) {
		return (XMLNode) GetObject(path);
	}

    public string GetValue(string path) {
		return GetObject(path) as string;
	}

    private object GetObject(string path) {
		// A list makes the next segment an integer index, so 'items>0>name' reads name from
		// element 0 of items. Any other value ends the walk and is returned, with a log if
		// segments remain.
		string[] names = path.Split(">"[0]);

		XMLNode current = this;
		XMLNodeList currentList = null;
		bool isList = false;

		for (int i = 0; i < names.Length; i++) {
			if (isList) {
				current = (XMLNode)currentList[int.Parse(names[i])];
				isList = false;
				continue;
			}
			object o = current[names[i]];
			if (o is ArrayList) {
				// Lists must be stored as XMLNodeList: a plain ArrayList passes the check above
				// but fails this cast.
				currentList = (XMLNodeList)o;
				isList = true;
				continue;
			}
			if (i != names.Length - 1) {
				string debug = string.Empty;
				for (int k = 0; k <= i; k++) {
					debug = debug + ">" + names[k];
				}
				Debug.Log("xml path search truncated. Wanted: " + path + " got: " + debug);
			}
			return o;
		}
		
		if (isList) {
			return currentList;
		}
		return current;
	}	
}

public class XMLNodeList : ArrayList {

}
