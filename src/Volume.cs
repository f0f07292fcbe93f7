/*
 * Sets this AudioSource's volume each frame: 0.8 when DrawLine.MusicT is on, 0 when off.
 */
using UnityEngine;

public class Volume : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void Awake () {	
	}
	void Update () {
		if(DrawLine.MusicT == false)
		{
			audio.volume = 0.0f;
		}		
		if(DrawLine.MusicT == true)
		{
			audio.volume = 0.8f;
		}
	}
}
