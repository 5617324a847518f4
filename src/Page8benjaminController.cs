using UnityEngine;

/// <summary>
/// Benjamin's touch collider starts disabled; an animation event calls enableBenjaminTouch to allow
/// taps.
/// </summary>
public class Page8benjaminController : MonoBehaviour {

    Animator anim;

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        anim = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void playIdle() {
        anim.SetBool("idle", true);
    }

    void enableBenjaminTouch() {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
