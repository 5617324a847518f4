/*
 * Rescales this transform either in Awake or, when resizeOnStart is set, after the first frame
 * ends, multiplying the existing local scale rather than replacing it. Screens with a diagonal
 * under 7 inches get a factor derived from the world aspect ratio, while larger ones keep 1.
 * scaleMultiplier applies to x, y and z.
 */
using UnityEngine;
using System.Collections;

public class ResizeForiPhone : MonoBehaviour {
	
	[HideInInspector]
	public Vector3 BGSize;
	
	[HideInInspector]
	public float distance;
	
	[HideInInspector]
	public float leftBorder;
	
	[HideInInspector]
	public float bottomBorder;
	
	[HideInInspector]
	public float topBorder;
	
	[HideInInspector]
	public Vector3 finalPos;
	
	[HideInInspector]
	public float worldScreenHeight;
	
	[HideInInspector]
	public float worldScreenWidth;
	
	public bool resizeOnStart;
	
	public float scaleMultiplier = 1f;
	
	[HideInInspector]
	public float newSize = 1f;
	
	//////////////////////////////////////////////////////////////////////////
	void Awake () {
		if(resizeOnStart == true){
			// Deferring to the coroutine lets layout done by other components during this frame
			// finish first.
			StartCoroutine(layoutAfter());
		}else{
			layoutSprite();
		}
	}
	
	//to make sure other sizing has occurred first
	IEnumerator layoutAfter(){ 
		yield return new WaitForEndOfFrame();

		layoutSprite();
	}
	//////////////////////////////////////////////////////////////////////////
	
	public void layoutSprite(){
		
		newSize = 1;
		worldScreenHeight = Camera.main.orthographicSize * 2;
		worldScreenWidth = worldScreenHeight/Screen.height * Screen.width;
		
		// Diagonal pixels over dots per inch gives inches; e.g. 1334x750 at 326 dpi is about 4.7
		// inches.
		float deviceDiagonalSizeInInches =  Mathf.Sqrt (Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		if(deviceDiagonalSizeInInches < 7){
			
			// The three steps reduce to (height/width)/0.75, since 2-r, then 1-(2-r), then +1
			// gives r; landscape 16:9 gives 0.5625/0.75 = 0.75.
			newSize = 2-worldScreenHeight/worldScreenWidth/0.75f; 
			newSize= 1-newSize;
			newSize = newSize + 1;
			
			// A value that rounds to exactly 1 (4:3, i.e. 0.75/0.75) stays 1; any other is halved
			// and offset, so 0.75 becomes 1.175.
			if(Mathf.Round(newSize*100)/100 != 1.0f){
				
				newSize = newSize/2 + 0.8f;
				
			}
		}
		
		// Because the current scale is multiplied, each extra call to layoutSprite compounds the
		// factor.
		transform.localScale = new Vector3(transform.localScale.x * newSize * scaleMultiplier,transform.localScale.y * newSize * scaleMultiplier,transform.localScale.z * scaleMultiplier);
		
	}
}
