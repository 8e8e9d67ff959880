/*
 * On each enable, loads a prefab from Resources at type/object name, instantiates it under this
 * object with the prefab's own local pose, and raises OnResourceLoaded. Any earlier child is
 * destroyed before reloading, on disable and on destroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

public class AutoLoadResource : MonoBehaviour 
{
	public enum ResourceType : byte
	{
		ToolsPrefab = 0,
		Vehicles = 1,
		PetPrefabs = 2
	}

	public ResourceType type;

	public event Action OnResourceLoaded;

	GameObject _child;
	public GameObject child
	{
		get { return _child; }
	}

	StringBuilder resourceName = new StringBuilder(64);

	void OnEnable()
	{
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		if (_child != null)
		{
			GameObject.Destroy(_child);
		}
		// Clears the reused builder; type Vehicles on an object named Boat gives "Vehicles/Boat".
		resourceName.Length = 0;
		resourceName.Append(type.ToString());
		resourceName.Append("/");
		resourceName.Append(this.gameObject.name);
		
		ResourceRequest res = Resources.LoadAsync(resourceName.ToString());
		yield return res;
		
		_child = GameObject.Instantiate(res.asset) as GameObject;
		var pos = _child.transform.localPosition;
		var rot =  _child.transform.localRotation;
		var scl = _child.transform.localScale;
		// Reparenting keeps the world pose, which changes the local values, so the prefab's local
		// values are restored.
		_child.transform.parent = transform;
		_child.transform.localPosition = pos;
		_child.transform.localRotation = rot;
		_child.transform.localScale = scl;
		if (OnResourceLoaded != null) OnResourceLoaded();
	}

	void OnDisable()
	{
		if (_child != null)
		{
			GameObject.Destroy(_child);
		}
	}
	
	void OnDestroy()
	{
		if (_child != null)
		{
			GameObject.Destroy(_child);
		}
	}
}
