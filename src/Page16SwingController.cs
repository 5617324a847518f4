/*
 * Starts the swing chains by firing each chain Animator's "complete" trigger. For the right swing,
 * the right seat is first reparented under its completed-position transform, keeping its world
 * position, so it then moves with that parent.
 */
using UnityEngine;

public class Page16SwingController : MonoBehaviour {

    private Animator anim;
    private Animator anim1;
    private Animator anim2;

    public Transform seatRight;
    public Transform seatRightParentCompletePos;
    public Animator chainLeftAnim;
    public Animator chainRight1Anim;
    public Animator chainRight2Anim;
    public Page16Controller levelController;
    
    private void startChainLeftSwing() {
        anim = chainLeftAnim;
        anim.SetTrigger("complete");
    }

    private void startChainRightSwing() {
        //Reparent seatRIght to chain right anim
        seatRight.SetParent(seatRightParentCompletePos,true);
        anim1 = chainRight1Anim;
        anim1.SetTrigger("complete");
        anim2 = chainRight2Anim;
        anim2.SetTrigger("complete");

    }
}
