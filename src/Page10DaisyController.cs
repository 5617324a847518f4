/*
 * Calls the page controller to enable daisies, then create a trail.
 */
using UnityEngine;

public class Page10DaisyController : MonoBehaviour
{

	public Page10Controller levelController;

	void daisyShakeComplete()
	{
		levelController.enableDaisies();
		levelController.createTrail();
	}

}
