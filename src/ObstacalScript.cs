/*
 * Slides a Type 1 obstacle left by 0.05 units per frame and, while DrawLine.PowerType is 1 or 2,
 * makes its collider a trigger. In that mode a player touch spawns an explosion and destroys it
 * only under power 1. As a solid collider, any player collision does so.
 */
using UnityEngine;

public class ObstacalScript : MonoBehaviour {
	public int Type;
	public GameObject Obstacle;
	private GameObject Explotion;
	// Use this for initialization
	void Start () {
		Explotion = Resources.Load<GameObject>("Explosion");
	}
	
	// Update is called once per frame
	void Update () {
		if (Type == 1) {
			Obstacle.transform.Translate (-0.05f, 0, 0);
		}

		if(DrawLine.PowerType == 1 || DrawLine.PowerType == 2){
			collider.isTrigger = true;
		}else{
			collider.isTrigger = false;
		}

		}

	void OnTriggerEnter (Collider Col){
		if(Col.transform.tag == Literals.TAG_PLAYER){
			if(DrawLine.PowerType == 1){
				Instantiate (Explotion, new Vector3 (transform.position.x, transform.position.y, -0.01f), Quaternion.identity);
				Destroy(Obstacle);
			}
		}
	}

	void OnCollisionEnter (Collision Col){
		if(Col.transform.tag == Literals.TAG_PLAYER){
						Instantiate (Explotion, new Vector3 (transform.position.x, transform.position.y, -0.01f), Quaternion.identity);
						Destroy(Obstacle);
				}
	}
}
