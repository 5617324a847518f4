/*
 * Accepts one resting daisy: once it sleeps on this collider, the daisy is made kinematic, this
 * collider is disabled, the daisy fades out over half a second, and gameProgress is notified.
 */
using UnityEngine;

public class Page18ColliderController : MonoBehaviour {

	public Page18Controller levelController;

	[HideInInspector]
	public SpriteRenderer currentDaisy;

	void OnCollisionStay2D(Collision2D daisyColl){

			if(daisyColl.rigidbody.IsSleeping()){
				daisyColl.rigidbody.isKinematic = true;
				gameObject.collider2D.enabled = false;
				animateDaisyToRestingPlace(daisyColl.gameObject, transform);
				levelController.gameProgress(collider2D);
			}
	}

	void animateDaisyToRestingPlace(GameObject inputGameObject, Transform inputColliderPos){

		currentDaisy = inputGameObject.GetComponent<SpriteRenderer>();

		StartCoroutine(levelController.FadeSpriteGameObject(currentDaisy, 1f,0f, 0.5f,0, true, false));
	}

}
