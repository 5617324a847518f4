/*
 * Scales this sprite uniformly so its width matches the camera's world width times
 * xScaleMultiplier. It then places the sprite with its left and top edges on the view's edges,
 * shifted by fractions of the view size, once in Awake.
 */
using UnityEngine;

public class ResizePositionProportionToCamera : MonoBehaviour {
	
	private Vector3 BGSize;
	private float distance;
	private float leftBorder;
	private float topBorder;
	
	public float xPositionMultiplier;
	public float yPositionMultiplier;
	
	public float xScaleMultiplier = 1;
	
	void Awake(){
		SpriteRenderer sr = GetComponent<SpriteRenderer>();//render sprite per world unit / height 
		
		float orthographicWorldHeight = Camera.main.orthographicSize * 2;
		float orthographicWorldWidth = ((orthographicWorldHeight / Screen.height) * Screen.width); 
		// Both axes use world width over sprite width, keeping the aspect; e.g. a 10-unit sprite
		// in a 17.78-unit view scales by 1.778.
		transform.localScale = new Vector3 (orthographicWorldWidth/sr.sprite.bounds.size.x * xScaleMultiplier, orthographicWorldWidth/sr.sprite.bounds.size.x * xScaleMultiplier, 1); 
		
		//get the size of the background and position of camera in world space
		BGSize = (renderer.bounds.size);
		// The bounds read just above already include the new scale; this z offset is the depth at
		// which viewport edges become world points.
		distance = (transform.position - Camera.main.transform.position).z;
		// Half the bounds put the center where the left edge meets the view edge; the multipliers
		// then offset by view fractions, e.g. x 0.5 shifts right by half the view width, and a
		// positive y moves down.
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0,distance)).x + BGSize.x/2;
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,1,distance)).y - BGSize.y/2;
		
		//update the position accordingly
		transform.position = new Vector3 (leftBorder + (orthographicWorldWidth * xPositionMultiplier),topBorder - (orthographicWorldHeight * yPositionMultiplier), transform.position.z);
		
	}
}
