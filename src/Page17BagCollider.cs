/*
 * Catches falling daisies in a bag. Each object entering the trigger loses its collider, gravity
 * and particle emission, becomes a child of the bag at its current world position, and is counted.
 * Once the caught count equals the total, the bag's own collider turns off.
 */
using UnityEngine;

public class Page17BagCollider : MonoBehaviour {

    public Page17Controller levelController;
    public Transform bagTransform;
    public Collider2D daisyCollider;
    public Collider2D floorCollider;
    //Fromurl: http://docs.unity3d.com/Documentation/ScriptReference/Collider.OnTriggerEnter.html
    void OnTriggerEnter2D(Collider2D collision) {
        collision.collider2D.enabled = false;
        collision.rigidbody2D.gravityScale = 0; 
        collision.rigidbody2D.isKinematic = true;
        
        collision.GetComponentInChildren<ParticleSystem>().enableEmission = false;
        
        collision.transform.SetParent(bagTransform,true);
        
        levelController.countDaisiesCaught();
        
        if (levelController.currentCaughtDaisies == levelController.totalCaughtDaisies) {
            gameObject.collider2D.enabled = false;
        }
    }
}
