/*
 * Sets up the main menu by capping the frame rate, requesting voice-over data and logging the
 * screen to analytics a frame later. invokeCheckMicrophone starts repeated microphone checks and a
 * coroutine that bends the stem by loudness. Cancelling clears the flag that stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	
	public MicrophoneBlowBendObject microphone;
	public Bend stem;
	float previousVolume;
	public GoogleAnalyticsV3 ga;
	
	void Awake () {
		Application.targetFrameRate = 60;
	}
	
	// Use this for initialization
	IEnumerator Start () {
		DataManager.Instance.getVoiceOver();
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("MainMenu");
		yield return new WaitForSeconds(1.0f);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void Foo () {
		if (Debug.isDebugBuild)		
			Debug.Log ("Bar");	
	}
	
	public void invokeCheckMicrophone () {
		if (microphone != null) {
			microphone.startBlowCheck = true;
			microphone.InvokeRepeating("checkMicrophone",0.2f, 0.2f);
			StartCoroutine("bendByLoudness");
		}
	}
	
	public void cancelInvokeCheckMicrophone () {
		if (microphone != null) {
			microphone.startBlowCheck = false;
			microphone.CancelInvoke("checkMicrophone");
		}
	}
	
	IEnumerator bendByLoudness () {
		// The flag is checked only between tweens, so after cancelling, the current tween still
		// finishes.
		while (microphone.startBlowCheck == true) {
			// Loudness is scaled by 1/200 and capped at 0.25. For example, 30 gives 0.15 and 80
			// gives 0.25.
			float volume = microphone.loudness / 200;
			if (volume >= 0.25f) volume = 0.25f;
			// Each tween from the previous force to the new one lasts about 0.3 seconds.
			float animSpeed = (1f / 0.3f);
			for (float t = 0; t < 1.0f;) {
				float anim = Mathf.SmoothStep(previousVolume, volume, t);
				stem.force = anim;
				yield return 0;
				t += Time.deltaTime * animSpeed;
			}
			previousVolume = volume;
		}
	}
	
	
}
