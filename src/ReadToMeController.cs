/*
 * Locks the frame rate at 60, loads voice-over data at start, and after one frame logs a screen
 * view if an analytics object exists.
 */
using UnityEngine;
using System.Collections;

public class ReadToMeController : MonoBehaviour {
	public GoogleAnalyticsV3 ga;

	void Awake(){
		// Lock framerate
		Application.targetFrameRate = 60;
	}

	IEnumerator Start() {
		DataManager.Instance.getVoiceOver();//load data 
		yield return new WaitForEndOfFrame();

		ga = FindObjectOfType<GoogleAnalyticsV3>();
		if(ga){ga.LogScreen("Read To Me");}

		yield return new WaitForSeconds(1.0f);
	}

	void Update () {

	}
}
