/*
 * Sets isShaking each frame when the device acceleration changes by more than 0.7 on any axis
 * between two consecutive frames.
 */
using UnityEngine;

public class ShakeDetect : MonoBehaviour {
	[HideInInspector]
	public bool isShaking;
	private Vector3 prevAccInput;
	private Vector3 currAccInput;
	private Vector3 accDiff;

	// Use this for initialization
	void Start () {
		prevAccInput = Input.acceleration;
	}
	
	// Update is called once per frame
	void Update () {
		currAccInput = Input.acceleration;
		accDiff = currAccInput - prevAccInput;
		if((accDiff.x < -0.7|| accDiff.x > 0.7) || (accDiff.y < -0.7 || accDiff.y > 0.7)|| (accDiff.z < -0.7 || accDiff.z > 0.7))
		{
			isShaking = true;
		}
		else
		{
			isShaking = false;
		}
		// Storing this reading makes the next frame compare against this frame, not against the
		// value read at start.
		prevAccInput = currAccInput;
	}

}
