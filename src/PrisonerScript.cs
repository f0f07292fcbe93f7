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

	IEnumerator FreeAndRemove() {
		Anim.SetBool("Free",true);
		yield return new WaitForSeconds(2.0f);
		Destroy(PrisonerGO);
	}
	
	void OnTriggerEnter (Collider Col) 
	{	
		// Free is set on the first contact, so a second one within the 2 s before destroy counts
		// nothing.
		if(Col.transform.tag == Literals.TAG_PLAYER && Anim.GetBool("Free") == false)
		{
			// Kept in Bonus, which PlayerScript adds to Fscore every frame.
			PlayerScript.Bonus += 10;
			PlayerScript.CrewInt +=1;
			StartCoroutine(FreeAndRemove());
		}
	}
}
