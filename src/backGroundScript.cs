/*
 * Keeps the first instance alive across scene loads and destroys any later copy.
 */
using UnityEngine;

public class backGroundScript : MonoBehaviour
{
	private static bool created = false;

	private void Awake()
	{
		if (!created)
		{
			DontDestroyOnLoad(base.gameObject);
			created = true;
		}
		else
		{
			Destroy(base.gameObject);
		}
	}

	private void Start() { }

	private void Update() { }
}
