/*
 * This picks a sprite at startup from the screen's width-to-height ratio rounded to one decimal.
 * For example, 1136x640 gives 1.775, which rounds to 1.8 and selects iPhone568_2x; 1.5 selects
 * iPhone2x, and any other ratio keeps the current sprite.
 */
using UnityEngine;

public class DifferentSpriteForDifferentAspectRatio : MonoBehaviour 
{
	public Sprite iPhone2x;
	public Sprite iPhone568_2x;
	
	// Use this for initialization
	void Awake () 
	{
 		float visibleCameraHeight = Camera.main.orthographicSize * 2f;
		float visibleCameraWidth = visibleCameraHeight / Screen.height * Screen.width;
		float aspectRatio = Mathf.Round (visibleCameraWidth / visibleCameraHeight * 10f) / 10f;
		
		if(aspectRatio == 1.8f)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = iPhone568_2x;
		}
		else if(aspectRatio == 1.5f)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = iPhone2x;
		}
	}
}
