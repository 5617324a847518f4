/*
 * Silences the sparkle particle systems for their first frame, then restores their emission rates.
 * moveSparkleAlongPath sends the first sparkle along the path with iTween, and when the move
 * completes iTween calls chainFall on this object. That starts a constant downward force every
 * physics step, which lasts until this body's trigger meets the floor collider.
 */
using UnityEngine;
using System.Collections;

public class Page8ChainFall : MonoBehaviour {
	[HideInInspector]
	public bool applyForce;
	public Collider2D floor;
	public ParticleSystem[] sparkles;
	float[] origEmissionRate;
	public Transform[] path;

	// Use this for initialization
	void Awake () {
		// Each sparkle's own rate is stored, to be given back to it.
		origEmissionRate = new float[sparkles.Length];
		if(sparkles.Length > 0) {
			foreach(ParticleSystem p in sparkles) {
				origEmissionRate[System.Array.IndexOf(sparkles, p)] = p.emissionRate;
				p.emissionRate = 0;
			}
		}
	}

	void Start() {
		StartCoroutine("enableSparkle");
	}

	IEnumerator enableSparkle() {
		// Waiting for the end of the frame lets the first frame render with zero emission before
		// the stored rates come back.
		yield return new WaitForEndOfFrame();
		if(sparkles.Length > 0) {
			foreach(ParticleSystem p in sparkles) {
				p.emissionRate = origEmissionRate[System.Array.IndexOf(sparkles, p)];
			}
		}
		StopCoroutine("enableSparkle");
	}

	void chainFall() {
		applyForce = true;
	}

	void FixedUpdate() {
		if(applyForce) {
			rigidbody2D.AddForce(new Vector2(0,-1));
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other == floor) {
			applyForce = false;
			rigidbody2D.velocity = Vector3.zero;
			rigidbody2D.angularVelocity = 0;
		}
	}

	public void moveSparkleAlongPath() {
		if(sparkles.Length > 0) {
			iTween.MoveTo(sparkles[0].gameObject,iTween.Hash("path",path,"time",1,"easetype","easeInOutExpo","oncomplete","chainFall","oncompletetarget",this.gameObject));		
		}
	}		

	void OnDrawGizmos() {
		if(path.Length > 0) {
			iTween.DrawPath(path);
		}
	}
}
