/*
 * Gives a 2D trigger area a reference to the Page3 level controller.
 */
using UnityEngine;

using System.Xml.Serialization;
public class Page3GameArea : MonoBehaviour
{
	public Page3Controller levelController;
	
	void OnTriggerExit2D(Collider2D otherCollider)
	{
	}
}
