/*
 * Flies a photo along an iTween waypoint path. In Start, if a Page7Controller exists, the first
 * point is swapped for that controller's spawn position for the photo's chosen screen corner. Each
 * frame the photo advances its path fraction and spins about its y axis, and its parent is
 * destroyed once the fraction reaches 1.
 */
using UnityEngine;

public class PhotoMove : MonoBehaviour {
	public float moveSpeed = 0.3f;
	Vector3[] baseVertices;
	public Transform[] waypointArray;
	float currentPathPercent = 0.0f;
	public enum PhotoEmitCameraPosition { topLeft, topRight, bottomLeft, bottomRight };
	public PhotoEmitCameraPosition myPhotoEmitCameraPosition;
	float easing;
	float randomRotation;
	public bool isBroken;
	Transform randomPathEndPosition;

	// Use this for initialization
	void Start () {
		transform.Rotate(Random.Range(-10f,20f),0,Random.Range(-20f,20f));
		// Spin rate in degrees per second about y, applied each frame in Update.
		randomRotation = Random.Range(-90f,90f);
		Page7Controller levelController = GameObject.FindObjectOfType<Page7Controller>();
		if(levelController) {
			if(myPhotoEmitCameraPosition == PhotoEmitCameraPosition.bottomLeft) {
				waypointArray[0] = levelController.photoBottomLeftSpawnPos;
			}
			else if(myPhotoEmitCameraPosition == PhotoEmitCameraPosition.bottomRight) {
				waypointArray[0] = levelController.photoBottomRightSpawnPos;
			}
			else if(myPhotoEmitCameraPosition == PhotoEmitCameraPosition.topLeft) {
				waypointArray[0] = levelController.photoTopLeftSpawnPos;
			}
			else if(myPhotoEmitCameraPosition == PhotoEmitCameraPosition.topRight) {
				waypointArray[0] = levelController.photoTopRightSpawnPos;
			}
		}

		if(transform.childCount > 0) {
			foreach(Transform child in transform) {
				child.renderer.enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With the default moveSpeed of 0.3, the path takes about 3.3 seconds to finish.
		currentPathPercent += moveSpeed * Time.deltaTime;
		iTween.PutOnPath(gameObject,waypointArray,currentPathPercent);
		if(currentPathPercent >= 1) {
			if(transform.parent.gameObject != null) {
				// Destroying the parent removes this photo along with it.
				Destroy(transform.parent.gameObject);
			}
		}
		transform.Rotate(0,Time.deltaTime*randomRotation,0);
	}

	void OnDrawGizmos() {
		iTween.DrawPath(waypointArray);
	}

	public void makeBroken(bool input) {
		isBroken = input;
	}
}
