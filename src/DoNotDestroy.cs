using UnityEngine;

public class DoNotDestroy : MonoBehaviour {
	void Start () {
		// Keeps this object across scene loads, including the reload done by Play.
		DontDestroyOnLoad(gameObject);
	}
}
