/*
 * Turns a left click on a collider tagged Literals.TAG_BUTTON into a coroutine named by that
 * object's Button.methodName, so each name must match one of the IEnumerator methods here. Those
 * methods change DrawLine's static flags (run open, exit prompt, instructions, options, pause,
 * music), reload the scene, quit, show more-apps content, or open share pages. While ExitBool is
 * set, Play, Inst and Options only clear it, so the exit prompt is closed before they do anything
 * else.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class EventListner: MonoBehaviour
{    
    public void CallEvent(string methodName)
    {
        // The string must match a coroutine method on this component exactly, including case.
        StartCoroutine(methodName);
    }
 
    /********** UI EVENTS ********/
 
    IEnumerator ShowLog() 
	{
        Debug.Log("Hey it works");
        yield return null;
    }
 	IEnumerator Play()
	{
		if(DrawLine.ExitBool == false)
		{
			DrawLine.Open = true;
			// Open is static, so it keeps its value across this reload of the current level, where
			// PlayerScript.Start runs again.
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			DrawLine.ExitBool = false;
		}
		yield return null;
	}
	IEnumerator Exit()
	{
		// Toggles the exit prompt; ExitY is the step that actually quits.
		DrawLine.ExitBool = !DrawLine.ExitBool;
		yield return null;
	}

	IEnumerator ExitY()
	{
		Application.Quit();
		yield return null;
	}

	IEnumerator Inst()
	{
		if(DrawLine.ExitBool == false)
		{
			DrawLine.InstBool = !DrawLine.InstBool;
		}
		else
		{
			DrawLine.ExitBool = false;
		}
		yield return null;
	}

	IEnumerator Options()
	{
		if(DrawLine.ExitBool == false)
		{
			DrawLine.OptionBool = !DrawLine.OptionBool;
		}
		else
		{
			DrawLine.ExitBool = false;
		}
		yield return null;
	}

	IEnumerator Pause()
	{
		DrawLine.IsPaused = true;
		// With timeScale at 0, WaitForSeconds timers and physics stop until it is raised again.
		Time.timeScale = 0.0f;		
		yield return null;
	}
	IEnumerator InstP()
	{
			// Instint is stepped with no bounds here.
			DrawLine.Instint ++;		
			yield return null;
	}
	IEnumerator InstM()
	{
			DrawLine.Instint --;		
			yield return null;
	}
	IEnumerator MusicT()
	{
			DrawLine.MusicT = !DrawLine.MusicT;		
			yield return null;
	}
	IEnumerator MoreGames()
	{
		// If more-apps content is ready, it is shown; otherwise caching starts, so a later click
		// can show it.
		if (CBExternal.hasMoreApps(CBLocation.Default))
		{
			CBExternal.showMoreApps(CBLocation.Default);
		}
		else
		{
			CBExternal.cacheMoreApps(CBLocation.Default);
		}
		yield return null;
	}
	IEnumerator ShareF()
	{
		Application.OpenURL("https://www.facebook.com/melvavel");
		yield return null;
	}
	IEnumerator ShareG()
	{
		Application.OpenURL("https://plus.google.com/100000000000000000000/about");
		yield return null;
	}
	IEnumerator ShareT()
	{
		Application.OpenURL("https://twitter.com/melvavel");
		yield return null;
	}
	// Update is called once per frame
    void Update () 
    {
        UserInput();
    }
 
    /************ USER INPUT ***********/
 
    void UserInput() 
	{
        if(Input.GetMouseButtonDown(0))
        {
            Ray cursorRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit cursorRayHit;
            
            if(Physics.Raycast(cursorRay, out cursorRayHit))
            { 
				if(cursorRayHit.collider.tag == Literals.TAG_BUTTON)
				{
					string methodName = cursorRayHit.collider.GetComponent<Button>().methodName;
					// An empty name is only logged, and no coroutine starts.
					if(methodName != string.Empty)
						CallEvent(methodName);
					else
						Debug.Log("Please assign methodname to button!");
				}
			}
		}
	}
}
