using UnityEngine;
using System.Collections;

public class DistructionScript : MonoBehaviour {
	public float DestroyTime;
	public int Type;
	// Use this for initialization
	void Start () {
	// Only Type 1 destroys itself, after DestroyTime seconds; other types stay.
	if (Type == 1){
		StartCoroutine(DestroyIt(DestroyTime));
}
	}

	IEnumerator DestroyIt (float T){
		yield return new WaitForSeconds(T);
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
