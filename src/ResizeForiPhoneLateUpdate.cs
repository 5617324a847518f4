/*
 * Computes the same small-screen scale factor as the resizing component before it and applies it
 * in Awake, keeping the factor in a private field. The first LateUpdate then multiplies the scale
 * by that factor and scaleMultiplier again, after that frame's Update calls, and disables the
 * component.
 */
using UnityEngine;

public class ResizeForiPhoneLateUpdate : MonoBehaviour {
	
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
	
	private float newSize;
	
	public float scaleMultiplier = 1f;
	
	//////////////////////////////////////////////////////////////////////////
	void Awake () {
		// newSize is set only in layoutSprite; without this call LateUpdate would multiply x and y
		// by the field's default of 0.
		layoutSprite();
	}
	//////////////////////////////////////////////////////////////////////////
	
	public void layoutSprite(){
		
		newSize = 1;
		worldScreenHeight = Camera.main.orthographicSize * 2;
		worldScreenWidth = worldScreenHeight/Screen.height * Screen.width;
		
		float deviceDiagonalSizeInInches =  Mathf.Sqrt (Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		if(deviceDiagonalSizeInInches < 7){
			
			// A 2048x1536 screen at 264 dpi is about 9.7 inches diagonally, so it skips this
			// branch and keeps a factor of 1.
			newSize = 2-worldScreenHeight/worldScreenWidth/0.75f; 
			newSize= 1-newSize;
			newSize = newSize + 1;
			
			if(Mathf.Round(newSize*100)/100 != 1.0f){
				
				newSize = newSize/2 + 0.8f;
				
			}
		}
		
		transform.localScale = new Vector3(transform.localScale.x * newSize * scaleMultiplier,transform.localScale.y * newSize * scaleMultiplier,transform.localScale.z * scaleMultiplier);
		
	}
	
	//to make sure other sizing has occurred first; applied once
	void LateUpdate(){ 
		transform.localScale = new Vector3(transform.localScale.x * newSize * scaleMultiplier,transform.localScale.y * newSize * scaleMultiplier,transform.localScale.z * scaleMultiplier);
		// Disabling stops further LateUpdate calls, so this multiplication happens once per
		// enable; re-enabling applies it again.
		enabled = false;
	}
}
