/*
 * delete destroys this object's parent, and this object with it.
 */
using UnityEngine;

public class playerPromptTap : MonoBehaviour {

	void delete() {
		Destroy (transform.parent.gameObject);
	}
}
