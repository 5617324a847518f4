/*
 * Stops a colliding object's character force, reparents it under the camera's parent without
 * moving it, and freezes its Rigidbody2D so it stays where it hit.
 */
using UnityEngine;

public class Page13PhotoController : MonoBehaviour {

	public Page13CharacterController characterController;

	private void OnCollisionEnter2D(Collision2D other) {

		other.gameObject.GetComponentInParent<Page13CharacterController>().applyForce = false;
		other.transform.SetParent(Camera.main.transform.parent , true);
		other.gameObject.rigidbody2D.isKinematic = true; 
		other.gameObject.rigidbody2D.gravityScale = 0;
		other.gameObject.rigidbody2D.velocity = Vector2.zero;
		other.gameObject.rigidbody2D.angularVelocity = 0.0f;
		other.gameObject.rigidbody2D.Sleep();

	}
}
