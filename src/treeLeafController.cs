/*
 * Makes a leaf sway until it is touched, then pushes it down and spins it each physics step. The
 * push stops, and its velocity is cleared, when it enters the trigger named leaf ground collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class treeLeafController : MonoBehaviour {

	private bool applyForce;
	[HideInInspector]
	public List<float> torqueRand;
	private int randTorqueIndex;
	public AudioSource leafSFX;
	public AudioClip[] leafSFXclips;

	// Use this for initialization
	void Awake () {
		iTween.RotateBy(gameObject, iTween.Hash("z", Random.Range(0.1f,0.15f), "time", Random.Range(1f,2f), "easetype", "easeInOutQuad", "looptype", "pingPong"));
		// Adds a negative and a positive torque, then picks a random index over the whole list, so
		// one falling leaf keeps a single spin direction.
		torqueRand.Add(Random.Range(-2f, -5f));
		torqueRand.Add(Random.Range(2f, 5f));
		randTorqueIndex = Random.Range(0, torqueRand.Count);
	}

	void Touched() {
		iTween.Stop(gameObject);
		applyForce = true;
		leafSFX.PlayOneShot(leafSFXclips[Random.Range(0, leafSFXclips.Length)]);
	}

	void FixedUpdate() {
		if (applyForce) {
			rigidbody2D.AddForce(new Vector2(0, -2));
			rigidbody2D.AddTorque (torqueRand[randTorqueIndex]);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.collider2D.name == "leaf ground collider") {
			applyForce = false;
			rigidbody2D.velocity = Vector3.zero;
			rigidbody2D.angularVelocity = 0;
		}
	}
}
