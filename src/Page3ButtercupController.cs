/*
 * Works out the camera's size in world units and the x borders for a background of that size.
 * walkToDaisyComplete waits until play is unpaused and the level's voiceover text has finished,
 * then tells the level controller to throw the final daisy.
 */
using UnityEngine;
using System.Collections;

public class Page3ButtercupController : MonoBehaviour {

	public Page3Controller levelController;

	public GameObject daisy;
	private ResizeToCameraSize resizeScript;
	private float worldScreenWidth, worldScreenHeight;
	public Vector3 BGSize;
	public float distance;
	public float leftBorder, rightBorder;

	private bool runOnce = true;

	void Start () {	
		resizeScript = GetComponent<ResizeToCameraSize> ();

		worldScreenHeight = Camera.main.orthographicSize * 2f;
		worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		BGSize = new Vector2(worldScreenWidth, worldScreenHeight);
		distance = (transform.position - Camera.main.transform.position).z;
		// The background is as wide as the screen, so both borders come out at the camera's centre
		// x. Example: orthographic size 5 gives a height of 10.
		leftBorder = Camera.main.ViewportToWorldPoint ( new Vector3 ( 0,0,distance) ).x + BGSize.x / 2;
		rightBorder = Camera.main.ViewportToWorldPoint ( new Vector3 ( 1,0,distance) ).x - BGSize.x / 2;
	}

	IEnumerator walkToDaisyComplete () {
		yield return new WaitForSeconds(1f);
		do {
			// The check runs once a frame, so the throw comes at least one frame after the
			// one-second wait.
			yield return false;
		} while (DataManager.Instance.isPaused == true || levelController.voiceoverText.textAnimsComplete == false);
		levelController.throwFinalDaisy();
	}

}
