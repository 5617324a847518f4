/*
 * Flies the object in a ballistic arc: launched up-right, then pulled down every frame.
 */
using UnityEngine;

public class PhotoFragmentFall : MonoBehaviour {

	Vector3 velocity = new Vector3(5.0f,5.0f,0);
	float gravity = 9.8f;

	void Update () {
		velocity.y -= gravity * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
	}
}
