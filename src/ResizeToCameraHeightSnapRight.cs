using UnityEngine;

/// <summary>
/// Scales uniformly to camera height and pins the right edge; y is left unchanged.
/// </summary>
public class ResizeToCameraHeightSnapRight : MonoBehaviour {
	
	private Vector3 BGSize;
	public static float distance;
	public static float rightBorder;
	
	public float xPositionMultiplier;
	
	void Awake(){
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>(); //render sprite per world unit / height (also for snap left)
		
		
		float orthographicWorldHeight = Camera.main.orthographicSize * 2;
		float orthographicWorldWidth = ((orthographicWorldHeight / Screen.height) * Screen.width); 
		// Needs a SpriteRenderer with a sprite; no scale multiplier applies here.
		transform.localScale = new Vector3 (orthographicWorldHeight/sr.sprite.bounds.size.y, orthographicWorldHeight/sr.sprite.bounds.size.y, 1); 
		
		//get the size of the background and position of camera in world space
		BGSize = (renderer.bounds.size);
		distance = (transform.position - Camera.main.transform.position).z;
		// A negative xPositionMultiplier moves left from the edge by that fraction of the view
		// width.
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1,0,distance)).x - BGSize.x/2;
		
		//update the position accordingly
		transform.position = new Vector3 (rightBorder + (orthographicWorldWidth * xPositionMultiplier),transform.position.y, transform.position.z);
		
	}
}
