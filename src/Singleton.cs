using UnityEngine;

/// <summary>
/// Base of the game's single components. Instance is the one that woke last (the scene's own, as
/// Awake runs when a scene is built), or a new one on a new GameObject when there is none; a
/// destroyed instance counts as none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) {
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}
}
