/*
 * Pauses this object's Animator when delayGrow is called, then restores normal speed after
 * delayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Page16PetalGrowWait : MonoBehaviour {

    private Animator anim;
    public float delayTime;

    void Awake() {
        anim = gameObject.GetComponent<Animator>();
    }

    void delayGrow() {
        anim.speed = 0.0f;
        StartCoroutine(grow());
    }

    private IEnumerator grow() {
        yield return new WaitForSeconds(delayTime);
        anim.speed = 1.0f;
    }



}
