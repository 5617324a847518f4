/*
 * At Start, measures the main camera's visible world area at this object's depth and derives left
 * and right borders half a screen width inside the viewport edges.
 */
using UnityEngine;

public class PlaneSize : MonoBehaviour {
	private float worldScreenWidth;
	private float worldScreenHeight;
	public Vector3 BGSize;
	public float distance;
	public float leftBorder;
	public float rightBorder;

	// Use this for initialization
	void Start () {
		worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		// Orthographic size 5 on a 1920x1080 screen gives a height of 10 and a width of about
		// 17.78.
		worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		BGSize = new Vector2(worldScreenWidth, worldScreenHeight);
		distance = (transform.position - Camera.main.transform.position).z;
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0,distance)).x + (BGSize.x/2);
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1,0,distance)).x - (BGSize.x/2);
	}
}
