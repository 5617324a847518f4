/*
 * Destroys the parent object of any collider leaving this trigger area.
 */
using UnityEngine;

public class Page18GameArea : MonoBehaviour {

    void OnTriggerExit2D(Collider2D daisy)
    {
        Destroy(daisy.transform.parent.gameObject);
    }
}
