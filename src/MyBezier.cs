using UnityEngine;

public class MyBezier : MonoBehaviour {

    public Bezier myBezier;
    float t = 0.0f;

	// Use this for initialization
	void Start () {
        // Random control points within radius 2 give a different curve each run between fixed ends
        // at x -5 and 5.
        myBezier = new Bezier(new Vector3(-5, 0, 0), Random.insideUnitSphere * 2, Random.insideUnitSphere * 2, new Vector3(5, 0, 0));
        
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 point = myBezier.GetPointAtTime(t);
        transform.position = point;
        // Step is per frame, not per second: at 60 fps one pass takes about 1000 frames, roughly
        // 16.7 seconds.
        t += 0.001f;
        if (t > 1.0f) {
            t = 0.0f;
        }
	}
}
