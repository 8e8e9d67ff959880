using UnityEngine;

/// <summary>
/// Forwards GetComponent&lt;T&gt; to refObj. This method hides Component's version, so only calls
/// made through a ReferenceObject reference reach it.
/// </summary>
public class ReferenceObject : MonoBehaviour {
	public GameObject refObj;
	public T GetComponent<T>() where T: Component{
		return refObj.GetComponent<T>();
	}
}
