/*
 * Plays a one-time credits sequence. When the assigned trigger collider enters, both colliders are
 * disabled so it cannot fire again, and the coroutine sets "blowstart", then "blow" after 1 s,
 * then "point" on the buttercup animator after another 1 s. blowDandelions clears the blow flags,
 * plays a random clip from CreditsManager, reparents the first dandelion emitter under blowParent
 * and plays it.
 */
using UnityEngine;
using System.Collections;

public class CreditsCharacterController : MonoBehaviour
{
    Animator anim;
	
	public CreditsManager levelController; 
		
    public Transform blowParent;
    public Animator buttercupAnim;
    public Collider2D triggerCharacters;


    void Start ()
    {
        anim = GetComponent<Animator>();
    }

   void blowDandelions()
   {
		anim.SetBool("blowstart", false);
		anim.SetBool("blow", false);
		
		//Play Blow SFX
		anim.GetComponent<AudioSource>().PlayOneShot(levelController.blowSFX[Random.Range(0,levelController.blowSFX.Length)]);

		//Play Blow VFX 
		levelController.dandelionEmitter1.transform.parent = blowParent;
		
		//Blow Dandelions
		levelController.dandelionEmitter1.Play(); 
   }

    void removeButtercupAnimBool()
    {
        // Clears "point" on this object's own Animator, not on buttercupAnim.
        anim.SetBool("point", false);
    }

    void enableBlow()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other == triggerCharacters)
        {
            StartCoroutine(playCharacters());

            this.gameObject.collider2D.enabled = false;
            triggerCharacters.enabled = false;
        }
    }

    IEnumerator playCharacters()
    {
        this.gameObject.GetComponent<Animator>().SetBool("blowstart", true);
        yield return new WaitForSeconds(1f);

        this.gameObject.GetComponent<Animator>().SetBool("blow", true);
        yield return new WaitForSeconds(1f);

        if (buttercupAnim)
        {
            buttercupAnim.GetComponent<Animator>().SetBool("point", true);
        }
    }

}
