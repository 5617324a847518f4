/*
 * When a colliding daisy comes to rest on this floor, freezes its body and collider and starts
 * Page17Controller.deleteDaisy on the daisy's parent object.
 */
using UnityEngine;

public class Page17FloorCollider : MonoBehaviour {
	public Page17Controller levelController;
	public Collider2D daisyCollider;
	bool runOnce = true;
	void OnCollisionEnter2D(Collision2D coll){
	}
		
	void OnCollisionStay2D(Collision2D coll){
		if(coll.gameObject.rigidbody2D.IsSleeping()){
			coll.gameObject.collider2D.enabled = false;
			coll.gameObject.rigidbody2D.gravityScale = 0;
			coll.gameObject.rigidbody2D.isKinematic = true;
			StartCoroutine(levelController.deleteDaisy(coll.gameObject.transform.parent.gameObject));
		}
	}

}
