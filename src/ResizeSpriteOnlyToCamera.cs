using UnityEngine;

/// <summary>
/// Scales a sprite to the camera by width, by height, or uniformly by width, with an optional
/// horizontal flip.
/// </summary>
public class ResizeSpriteOnlyToCamera : MonoBehaviour {
	
	public enum ScaleToScreen{
		None, Width, Height
	}
	
	public ScaleToScreen scaleToScreen;
	
	public bool flipHorizontal;
	
	//status updates of size
	[HideInInspector]
	public float worldScreenHeight;
	
	[HideInInspector]
	public float worldScreenWidth;
	
	
	public float xScaleMultiplier = 1;
	public float yScaleMultiplier = 1;
	
	//////////////////////////////////////////////////////////////////////////
	void Awake () {
		layoutSprite();
	}
	
	public void layoutSprite(){
		
		SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
		float SpriteWidth;
		float SpriteHeight;
		
		// Without a sprite, fixed sizes of 20.48 by 15.36 are used and the reg values set the
		// scale below.
		if ( sr && sr.sprite != null ) {
			SpriteWidth = sr.sprite.bounds.size.x;
			SpriteHeight = sr.sprite.bounds.size.y;
		} else {
			SpriteWidth = 20.48f;
			SpriteHeight = 15.36f;
		}
		
		worldScreenHeight = Camera.main.orthographicSize * 2;
		worldScreenWidth = worldScreenHeight/Screen.height * Screen.width;
		
		// Example: orthographicSize 5, 16:9 screen, sprite 20.48 by 15.36: view 17.78 by 10, so
		// minWidth 0.868, minHeight 0.651.
		float minHeight = worldScreenHeight/SpriteHeight * yScaleMultiplier;
		float minWidth = worldScreenWidth/SpriteWidth * xScaleMultiplier;
		
		float regHeight = worldScreenHeight/SpriteHeight * yScaleMultiplier;
		float regWidth =  worldScreenWidth/SpriteWidth * xScaleMultiplier;
		
		if(scaleToScreen == ScaleToScreen.Width){
			
			//WIDTH
			minHeight = worldScreenHeight/SpriteHeight * yScaleMultiplier; //respect the height however many times it takes to make it fit > o[]o <
			// Width mode scales each axis on its own, so the sprite fills the view but its aspect
			// ratio is not kept.
			minWidth = (worldScreenWidth/SpriteWidth) * xScaleMultiplier;  //change the scale to = camira width / sprite width
			
		}else if(scaleToScreen == ScaleToScreen.Height){
			
			//respect the height of the sprite;
			minHeight = ((worldScreenHeight/SpriteHeight) * yScaleMultiplier );  
			// Uniform by height, 0.651 in the example, so the width can overflow or fall short of
			// the view.
			minWidth = minHeight;
			
			regWidth = regHeight;
			
		}else{ //display fill
			
			//display fill of screen width
			minHeight = worldScreenWidth/SpriteWidth * xScaleMultiplier;
			// Uniform by width, 0.868 in the example, so the height can be cropped or fall short.
			minWidth = minHeight;
			
			regHeight = worldScreenWidth/SpriteWidth * xScaleMultiplier;
			regWidth = minHeight;
		}
		
		if(Mathf.Round(transform.localEulerAngles.z) != 90){
			//non-rotated sprites need to be adjusted by a different scale
			if(sr && sr.sprite != null){
				//something in the sprite renderer that has to do with the overall localScale
				//also, the localScale passed is the axis, not the width/height (create proper passables)
				transform.localScale = new Vector3(minWidth,minHeight, transform.localScale.z);
			}else{
				//something else... (see SpriteWidth = 20.48f above if no sprite renderer)
				transform.localScale = new Vector3(regWidth,regHeight,transform.localScale.z);
			}
		}else{
			
			//same as normal, flipped scaling axises
			if(sr && sr.sprite != null){
				transform.localScale = new Vector3(minHeight,minWidth, transform.localScale.z);
			}
		}
		
		// Applied last, so it negates the final x scale.
		if(flipHorizontal){
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
		}
		
	}
}
