using UnityEngine;

public class DoNotDestroy : MonoBehaviour {
	static DoNotDestroy kept;
	void Start () {
		// Keeps this object across scene loads, including the reload done by Play; the copy that
		// each reload brings again is destroyed, so only the first stays.
		if (kept != null) {
			Destroy(gameObject);
			return;
		}
		kept = this;
		DontDestroyOnLoad(gameObject);
	}
}
