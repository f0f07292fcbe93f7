using UnityEngine;

public class Collection : MonoBehaviour {
	public int Type;
	public GameObject Item;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter (Collider Col){
		if(Col.transform.tag == Literals.TAG_PLAYER){
			// Picked up only when no power is active, so powers never stack.
			if(DrawLine.PowerType == 0){
				DrawLine.PowerType = Type;
				Destroy(Item);
			}
		}
	}
}
