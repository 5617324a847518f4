/*
 * Snaps this object's world position onto another transform each frame, after Update calls.
 */
using UnityEngine;

public class LockPositionToOtherGameObject : MonoBehaviour {
	
	public Transform otherGameObject;
	

	void LateUpdate () {
		this.transform.position = otherGameObject.position;
	}
}
