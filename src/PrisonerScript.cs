using UnityEngine;
using System.Collections;

/// <summary>
/// A prisoner freed by touching the player: adds score and crew, plays the Free animation, then
/// removes itself.
/// </summary>
public class PrisonerScript : MonoBehaviour {
	public Animator Anim;
	public GameObject PrisonerGO;
	// Use this for initialization
	void Start () {
		Anim.SetBool("Free",false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DoTheThing() {
		Anim.SetBool("Free",true);
		yield return new WaitForSeconds(2.0f);
		Destroy(PrisonerGO);
	}
	
	void OnTriggerEnter (Collider Col) 
	{	
		if(Col.transform.tag == "Player")
		{
			// Added to Fscore, which PlayerScript recomputes from Score every frame, so this bonus
			// does not persist past the next Update.
			PlayerScript.Fscore += 10;
			PlayerScript.CrewInt +=1;
			// A second Player contact within the 2 s before destroy would count again.
			StartCoroutine(DoTheThing());
		}
	}
}
