/*
 * Scales a sprite's GameObject to the main camera's orthographic view at the current screen
 * aspect, then places it at the camera center plus whole-view offsets. layoutSprite runs from
 * Awake and is public, so it can run again. It reads the sprite size, derives the visible world
 * size and picks a scale from the ScaleToScreen mode and the multipliers. Its intermediate results
 * stay in public fields.
 */
using UnityEngine;

public class ResizeToCameraSize : MonoBehaviour
{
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
	public float xPositionMultiplier;
	public float yPositionMultiplier;
	public enum ScaleToScreen{None,Width,Height}
	public ScaleToScreen scaleToScreen;
	public bool flipHorizontal = false;
	public float xScaleMultiplier = 1.0f;
	public float yScaleMultiplier = 1.0f;
	
	[HideInInspector]
	public Vector3 finalPos;
	
	[HideInInspector]
	public float worldScreenHeight;
	[HideInInspector]
	public float worldScreenWidth;
	
	
	void Awake()
	{
		layoutSprite();
	}
	
	public void layoutSprite()
	{
		float imageWidth;
		float imageHeight;  
		
		// Without a sprite, fixed fallback sizes are used, and further down the world sizes
		// themselves become the scale.
		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		if(sr && sr.sprite != null)
		{
			imageWidth = sr.sprite.bounds.size.x;
			imageHeight = sr.sprite.bounds.size.y;
		}
		else
		{
			imageWidth = 20.48f;
			imageHeight = 15.36f;
		}
		
		// Example: orthographicSize 5 on a 1920x1080 screen gives a height of 10 and a width of 10
		// / 1080 * 1920 ≈ 17.78.
		worldScreenHeight = Camera.main.orthographicSize * 2f;
		
		worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		float newImageScaleY;
		float newImageScaleX;
		float newImageWidth;
		float newImageHeight;
		
		
		
		
		if(scaleToScreen == ScaleToScreen.Width)
		{
			//scales the image to fit the width of the screen
			newImageScaleY = (worldScreenHeight / imageHeight) * yScaleMultiplier;
			// With a 20.48 x 15.36 sprite in that view, X scale ≈ 0.868 and Y scale ≈ 0.651 before
			// the multipliers, so each axis is stretched independently.
			newImageScaleX = (worldScreenWidth / imageWidth) * xScaleMultiplier;
			newImageHeight = worldScreenHeight * yScaleMultiplier;
			newImageWidth = worldScreenWidth * xScaleMultiplier;
		}
		else if(scaleToScreen == ScaleToScreen.Height)
		{
			//scales the image to fit the hight of the screen (ex. city background element)
			newImageScaleY = (worldScreenHeight / imageHeight) * yScaleMultiplier;
			// Reusing the Y factor keeps the sprite's aspect ratio.
			newImageScaleX = newImageScaleY;
			newImageHeight = worldScreenHeight * yScaleMultiplier;
			newImageWidth = newImageHeight;
		}
		else
		{
			//scales the image uniformly by the width of the screen
			newImageScaleY = (worldScreenWidth / imageWidth) * xScaleMultiplier;
			newImageScaleX = (worldScreenWidth / imageWidth) * xScaleMultiplier;
			newImageHeight = worldScreenWidth * xScaleMultiplier;
			newImageWidth = worldScreenWidth * xScaleMultiplier;
		}
		
		// A quarter turn about z swaps the axes.
		if((Mathf.Round(transform.localEulerAngles.z) != 90))
		{
			if(sr && sr.sprite != null)
			{
				transform.localScale = new Vector3(newImageScaleX,newImageScaleY,transform.localScale.z);
			}else{
				transform.localScale = new Vector3(newImageWidth,newImageHeight,transform.localScale.z);
			}
		}else{
			// Only a z angle that rounds to exactly 90 lands here, and 270 does not; without a
			// sprite the scale stays unchanged.
			if(sr && sr.sprite != null)
			{
				transform.localScale = new Vector3(newImageScaleY,newImageScaleX,transform.localScale.z);
			}
		}
		
		if(flipHorizontal)
		{
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);	
		}
		
		
		BGSize = new Vector2(worldScreenWidth, worldScreenHeight);
		
		distance = (transform.position - Camera.main.transform.position).z;
		// For an unrotated orthographic camera, the left edge plus half the width is the camera
		// center's x, and the top edge minus half the height is its y.
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x + BGSize.x / 2;
		bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0, distance)).y + BGSize.y / 2;
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,1, distance)).y - BGSize.y / 2;
		
		// xPositionMultiplier 1 shifts the object one view width right of center, and 0 centers
		// it.
		finalPos = new Vector3((0 + leftBorder + (worldScreenWidth * xPositionMultiplier)),(0 + topBorder + (worldScreenHeight * yPositionMultiplier)), transform.position.z);
		
		transform.position = finalPos;
		
	}
}
