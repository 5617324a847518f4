/*
 * Sets the page controller's enableTouch flag so its Update accepts upward swipes again.
 */
using UnityEngine;

public class Page11ButtercupController : MonoBehaviour
{
	public Page11Controller levelController;

	void enableTouch()
	{
		levelController.enableTouch = true;
	}
}
