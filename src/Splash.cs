using UnityEngine;

/// <summary>
/// The splash picture shown while Main starts; Example.Start destroys it.
/// </summary>
public class Splash : MonoBehaviour
{
	private static Splash _instance;

	public static Splash instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}
}
