/*
 * Marks an object with one public active flag, initially true.
 */
using UnityEngine;

public class Page17DaisyCollider : MonoBehaviour {

	public bool active = true;

}
