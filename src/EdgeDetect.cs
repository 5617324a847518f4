using UnityEngine;

public class EdgeDetect : MonoBehaviour {
	
	void Awake ()
	{
        //get the width/height of the screen
        float orthoHeight = Camera.main.orthographicSize*2.0f;
	    float orthoWidth = orthoHeight/Screen.height * Screen.width;
	    //shrink the calculated width/height to about 90%/80%
	    float tempSizeX = orthoWidth * 0.9f;
	    // For a 17.78 x 10 view this sets the scale to 16.0 x 8.0. The object only fills that area
	    // if its sprite is one unit on each side.
	    float tempSizeY = orthoHeight * 0.8f;
        //modify the object's local scale based on the new width/height
        transform.localScale = new Vector3(tempSizeX, tempSizeY, transform.localScale.z);
	}
}
