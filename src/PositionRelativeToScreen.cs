/*
 * Places this object, once on Awake, at fractions of the visible screen size measured from the
 * camera centre. Its position then scales with the orthographic size and the screen aspect ratio.
 */
using UnityEngine;

public class PositionRelativeToScreen : MonoBehaviour {
	
	[HideInInspector]
	public Vector3 BGSize;
	[HideInInspector]
	public float distance;
	[HideInInspector]
	public float leftBorder;
	[HideInInspector]
	public  float bottomBorder;
	[HideInInspector]
	public float topBorder;
	public float xPositionMultiplier;
	public float yPositionMultiplier;
	[HideInInspector]
	public Vector3 finalPos;
	
	[HideInInspector]
	public float worldScreenHeight;
	[HideInInspector]
	public float worldScreenWidth;
	
	// Use this for initialization
	void Awake () {
		layoutSprite ();
		
	}
	
	public void layoutSprite(){
		worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;
		
		BGSize = new Vector2(worldScreenWidth, worldScreenHeight);
		
		distance = (transform.position - Camera.main.transform.position).z;
		// For an unrotated orthographic camera, the viewport corner plus half the screen size
		// lands on the camera centre.
		leftBorder = Camera.main.ViewportToWorldPoint (new Vector3(0, 0, distance)).x + BGSize.x / 2;
		bottomBorder = Camera.main.ViewportToWorldPoint (new Vector3(0, 0, distance)).y + BGSize.y / 2;
		topBorder = Camera.main.ViewportToWorldPoint (new Vector3(0, 1, distance)).y - BGSize.y / 2;
		
		// With size 5 on 1920x1080, the height is 10 and the width about 17.78. An
		// xPositionMultiplier of 0.25 then puts x about 4.44 right of centre, and z is kept.
		finalPos = new Vector3 (0.0f + leftBorder + (worldScreenWidth * xPositionMultiplier), 0.0f + topBorder +(worldScreenHeight * yPositionMultiplier), transform.position.z);
		transform.position = finalPos;
	}
}
