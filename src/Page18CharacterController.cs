/*
 * Watches the animator's base layer and calls Page18Controller.throwDaisy once each time the
 * buttercup-throw state is entered; throwit latches until the state is left.
 */
using UnityEngine;

public class Page18CharacterController : MonoBehaviour {
	private Animator anim;
	public Page18Controller levelController;
	[HideInInspector]
	public bool throwit = false;

	void Awake () {
		anim = gameObject.GetComponent<Animator>();
	}

	void throwSpeed(){
		anim.speed = levelController.throwStrength;
	}

	void Update(){

		if(anim.GetCurrentAnimatorStateInfo(0).IsName("buttercup-throw")){
			if(!throwit){
				levelController.throwDaisy();
				throwit = true;
			}
 		}
		else{
			throwit = false;
		}
	}


	void throwFinalDaisy(){
			// Keeps the daisy's world position while parenting it to the camera.
			levelController.finalDaisy.transform.SetParent(Camera.main.transform, true);
			levelController.throwFinalDaisy();
	}

}
