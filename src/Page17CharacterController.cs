/*
 * Relays named callbacks from an animated character to Page17Controller: throwDaisy starts
 * throwDaisyToCatch on the controller's own object, and throwFinalDaisy calls prepThrowFinalDaisy.
 */
using UnityEngine;

public class Page17CharacterController : MonoBehaviour {
	public Page17Controller levelController; 
	private Animator anim;

	void Awake () {
		anim = GetComponent<Animator>();
	}

	void reparentDaisy(){
	}

	void throwDaisy(){
		levelController.StartCoroutine(levelController.throwDaisyToCatch());
	}

	void throwFinalDaisy(){
		levelController.prepThrowFinalDaisy();
	}

	private void pauseCharacter(){
	}

	public void shuffleCharacter(){
	}

	public void pauseCharacterLastPosition(){
	}
}
