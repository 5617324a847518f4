/*
 * Stores how far the first touch moved since the last frame, while that touch is moving.
 */
using UnityEngine;

public class DragTrail : MonoBehaviour {

	Vector2 touchDeltaPosition;

	void Update ()
	{
		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved) {

			touchDeltaPosition = Input.GetTouch (0).deltaPosition;
		}
	}
}
