using UnityEngine;

/// <summary>
/// Scales the sprite to camera height, pins its top-left corner to the view, then offsets it.
/// </summary>
public class ResizeToCameraHeightSnapLeft : MonoBehaviour {
	
	private Vector3 BGSize;
	private static float distance;
	private static float leftBorder;
	private static float topBorder;
	
	public float xPositionMultiplier;
	public float yPositionMultiplier;
	
	public float xScaleMultiplier = 1;
	public float yScaleMultiplier = 1;
	
	void Awake(){
		layoutSprite();
	}
	
	void layoutSprite(){
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		
		//render sprite using camera height...
		//create a scale factor = cameraworldSize/current padding sprite height value's (x)
		float orthographicWorldHeight = Camera.main.orthographicSize * 2;
		float orthographicWorldWidth = ((orthographicWorldHeight / Screen.height) * Screen.width); 
		// Height over sprite height: a 10-unit view and a 5-unit sprite give scale 2 before the
		// multipliers.
		transform.localScale = new Vector3 (orthographicWorldHeight/sr.sprite.bounds.size.y * xScaleMultiplier, orthographicWorldHeight/sr.sprite.bounds.size.y * yScaleMultiplier, 1); 
		
		//falls after transform is called....
		//get the size of the background and position of camera worldspace
		BGSize = (renderer.bounds.size);
		distance = (transform.position - Camera.main.transform.position).z;
		// After the snap, x multiplier 0.1 shifts a tenth of the view width right and a positive y
		// multiplier shifts down.
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0,distance)).x + BGSize.x/2;
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,1,distance)).y - BGSize.y/2;
		
		//update the position accordingly (basically snap to left edge)
		transform.position = new Vector3 (leftBorder + (orthographicWorldWidth * xPositionMultiplier),topBorder - (orthographicWorldHeight * yPositionMultiplier), transform.position.z);
		
	}
}
