/*
 * Moves the squirrel sideways by an aspect-based offset each LateUpdate when adjustPositionToLeft
 * is set. playChuckleSFX plays a random clip from its list, but only while the object is visible,
 * and deleteSquirrel destroys the parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class squirrelController : MonoBehaviour {

	private float origXPos;
	private float origAspect;
	private float cameraAspect;
	public bool adjustPositionToLeft;
	public AudioSource squirrelSFXsource;
	private List<AudioClip> squirrelSFXList;

	// Use this for initialization
	void Start () {
		if (adjustPositionToLeft) {
			// origAspect is 1.3333334 times the orthographic size and cameraAspect is minus the
			// camera aspect times it. For example, size 5 with a 16:9 camera gives about 6.67 -
			// 8.89 = -2.22 as the x offset.
			origAspect = 1.3333334f * Camera.main.orthographicSize;
			cameraAspect = -Camera.main.aspect * Camera.main.orthographicSize;
		}

		squirrelSFXList = new List<AudioClip>();
		squirrelSFXList.Add((AudioClip)Resources.Load("SFX/Page 1/squirrel_scurrying"));
	}

	void LateUpdate () {
		if (adjustPositionToLeft) {
			adjustPositionToAspect();
		}
	}

	void playChuckleSFX() {
		// Start adds only one clip to the list, so the random pick always returns it.
		AudioClip[] squirrelSFXArray = squirrelSFXList.ToArray();
		if (gameObject.renderer.isVisible) {
			squirrelSFXsource.PlayOneShot (squirrelSFXArray[Random.Range(0, squirrelSFXArray.Length)]);
		}
	}

	void adjustPositionToAspect() {
		transform.position = new Vector3((cameraAspect + origAspect + transform.position.x), transform.position.y, transform.position.z);
	}

	void deleteSquirrel() {
		Destroy (transform.parent.gameObject);
	}
}
