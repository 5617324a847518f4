/*
 * Receives Unity's 2D trigger and collision callbacks but does nothing in them.
 */
using UnityEngine;

public class Page6FloorCollider : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D hit)
	{
	}

	void OnTriggerStay2D (Collider2D hit)
	{

	}

	void OnCollisionEnter2D (Collision2D coll)
	{
	}
}
