using UnityEngine;

public class ThreeDObjectAlignment : MonoBehaviour {
	
	private Vector3 originalPos;
	private Vector3 animationPos;
	private Vector3 firstRunPos;
	
	[HideInInspector]
	public Vector3 BGSize;
	[HideInInspector]
	public float distance;
	[HideInInspector]
	public float leftBorder;
	[HideInInspector]
	public float rightBorder;
	[HideInInspector]
	public float bottomBorder;
	[HideInInspector]
	public float topBorder;
	
	public float xPositionMultiplier; //0 = left, 1 = right
	public float yPositionMultiplier; //0 = bottom, 1 = top
	
	public float xFinalAdjustment;
	public float yFinalAdjustment;
	
	[HideInInspector]
	public Vector3 finalPos;
	
	void Awake()
	{
		//store the object calling this script original position for animation use
		originalPos = gameObject.transform.position;
		
		// Figure out the view size of the camera using orthograpiHeight & the aspect ratio to calculate width.  
		float orthoHeight = Camera.main.orthographicSize*2.0f;
		// The width comes from the height and the screen aspect. For example, orthographicSize 5
		// on 1920x1080 gives a height of 10 and a width of 17.78.
		float orthoWidth = orthoHeight/Screen.height * Screen.width;
        BGSize = new Vector2(orthoWidth, orthoHeight);
        
		//Getting the distance between the background object the camera
       	distance = (transform.position - Camera.main.transform.position).z;
        
        // The borders are the view's edges in world space.
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0, distance)).x;
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 0, distance)).x;
        bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.0f, distance)).y;
        topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.0f, distance)).y;

		//set the final position of the object
		float finalPosX = 0 + leftBorder + (orthoWidth * xPositionMultiplier) + xFinalAdjustment;
        // Y starts from bottomBorder. With a height of 10 and yPositionMultiplier 0.5, the object
        // sits 5 units above that border, plus yFinalAdjustment.
        float finalPosY = 0 + bottomBorder + (orthoHeight * yPositionMultiplier) + yFinalAdjustment;
		finalPos = new Vector3(finalPosX, finalPosY, transform.position.z);
		// This runs in Awake, so scripts that read finalPos in Start already see the moved
		// position.
		transform.position = finalPos;
	}
}
