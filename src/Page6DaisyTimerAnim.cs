/*
 * animInComplete turns off this object's Animator, then starts the controller's flashRandomDaisies
 * coroutine by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Page6DaisyTimerAnim : MonoBehaviour
{
	public Page6Controller levelController;

	private void animInComplete ()
	{
		gameObject.GetComponent<Animator> ().enabled = false;
		levelController.StartCoroutine ("flashRandomDaisies");
	}
}
