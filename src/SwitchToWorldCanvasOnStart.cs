/*
 * On start, switches the Canvas on this object to world-space rendering and moves it to local z
 * zPosition, keeping x and y.
 */
using UnityEngine;

public class SwitchToWorldCanvasOnStart : MonoBehaviour {

    Canvas canvas;
    public float zPosition = -5.0f;

	// Use this for initialization
	void Start () {
        canvas = this.gameObject.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.WorldSpace;
        canvas.transform.localPosition = new Vector3(canvas.transform.localPosition.x, canvas.transform.localPosition.y, zPosition);
	}
}
