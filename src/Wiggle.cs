/*
 * Moves the object out to a random point within distance of its start position and back again,
 * then picks a new point. speed is the cycle length in seconds and curve shapes the motion.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {
	public AnimationCurve curve;
	public Vector3 distance;
	public float speed;
	private Vector3 startPos;
	private Vector3 toPos;
	private float timeStart;
	// Use this for initialization
	void Start () {
		startPos = transform.position;
		randomToPos();	
	}
	
	// Update is called once per frame
	void Update () {
		float diff = (Time.time - timeStart) / speed;
		float t = curve.Evaluate(diff);
		// diff runs from 0 to 1 over a cycle. Below 0.5, twice the curve value drives the outward
		// leg; from 0.5 up, the return leg.
		if(diff > 1){
			randomToPos();
		}
		else if (diff < 0.5) {
			transform.position = Vector3.Lerp (startPos, toPos, t * 2);
		}
		else{
			transform.position = Vector3.Lerp (toPos, startPos, (t - 0.5f) * 2);
		}
	}
	
	void randomToPos(){
		toPos = startPos;
		toPos.x += Random.Range(-1.0f, 1.0f) * distance.x;
		toPos.y += Random.Range(-1.0f, 1.0f) * distance.y;
		toPos.z += Random.Range(-1.0f, 1.0f) * distance.z;
		timeStart = Time.time;
	}
}
