// Stand-in of Stan's Assets' SA_Singleton: the one component of a type, found in the scene or made on its own object.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T current;

	public static T instance
	{
		get
		{
			if (current == null)
			{
				current = Object.FindObjectOfType<T>();
				if (current == null)
					current = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return current;
		}
	}
}
