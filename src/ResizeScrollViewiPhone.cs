/*
 * Resizes this object's RectTransform sizeDelta in Awake, or after the first frame ends when
 * resizeOnStart is set. The width is divided by 1.3 times a factor and the height multiplied by
 * it, both times scaleMultiplier. The factor is 0.8 when the world aspect matches 16:9 to two
 * decimals, else 1.
 */
using UnityEngine;
using System.Collections;

public class ResizeScrollViewiPhone : MonoBehaviour {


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
		
		
		// Both sides round to 1.78 for 1920x1080, so it matches; 4:3 gives 1.33 and keeps 1.
		if (Mathf.Round ((worldScreenWidth/worldScreenHeight) * 100) / 100 == Mathf.Round (16f/9f * 100) / 100) {
			newSize = 0.8f;
		}
		
		RectTransform thisTransform = transform.GetComponent<RectTransform>();
		// With factor 0.8 and multiplier 1, a 400x300 sizeDelta becomes about 384.6 by 240; with
		// factor 1, about 307.7 by 300.
		transform.GetComponent<RectTransform>().sizeDelta = new Vector2(thisTransform.sizeDelta.x/(newSize*1.3f) * scaleMultiplier, thisTransform.sizeDelta.y * newSize * scaleMultiplier);
	}
}
