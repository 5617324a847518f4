/*
 * On start, loops a small ping-pong drift, plus an alpha pulse to 0.75 when the material has a
 * _Color property.
 */
using UnityEngine;

public class sunShafts : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.MoveBy(gameObject, iTween.Hash("x", 0.08, "y", 0.05, "time", 0.75, "easeType", "easeInOutQuad", "loopType", "pingPong", "delay", 0));
		if (renderer.material.HasProperty ("_Color")) {
			iTween.FadeTo (gameObject, iTween.Hash ("alpha", 0.75, "time", 1, "loopType", "pingPong", "delay", 0));
		}
	}
}
