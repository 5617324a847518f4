using UnityEngine;

/// <summary>
/// Scales to camera height and pins the top edge; x moves from where it already is.
/// </summary>
public class ResizeToCameraHeightSnapTop : MonoBehaviour {
	
	private Vector3 BGSize;
	private static float distance;
	private static float leftBorder;
	private static float topBorder;
	
	public float xPositionMultiplier;
	public float yPositionMultiplier;
	
	public float xScaleMultiplier;
	public float yScaleMultiplier = 1;
	
	void Awake(){
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>(); //render sprite per world unit / height (also for snap left)
		
		float orthographicWorldHeight = Camera.main.orthographicSize * 2;
		float orthographicWorldWidth = ((orthographicWorldHeight / Screen.height) * Screen.width); 
		// Only y takes yScaleMultiplier, so 0.5 halves the height while the width still follows
		// view height.
		transform.localScale = new Vector3 (orthographicWorldHeight/sr.sprite.bounds.size.y, (orthographicWorldHeight/sr.sprite.bounds.size.y) * yScaleMultiplier, 1); 
		
		//get the size of the background and position of camera in world space
		BGSize = (renderer.bounds.size);
		distance = (transform.position - Camera.main.transform.position).z;
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0,distance)).x + BGSize.x/2;
		// The top of the scaled sprite meets the top of the view; x shifts by xPositionMultiplier
		// times the view width.
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,1,distance)).y - BGSize.y/2;
		
		//update the position accordingly
		transform.position = new Vector3 (transform.position.x + (orthographicWorldWidth * xPositionMultiplier),topBorder, transform.position.z);
		
	}
}
