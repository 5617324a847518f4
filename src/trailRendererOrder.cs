using UnityEngine;

public class trailRendererOrder : MonoBehaviour {

	public int layerOrder = 20;
	// Use this for initialization
	void Start () {
		// A higher layerOrder draws the trail over sprites with a lower order in the same sorting
		// layer.
		gameObject.GetComponent<TrailRenderer> ().renderer.sortingOrder = layerOrder;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
