/*
 * Stretches the sprite across the camera's visible world width and scales its height by the
 * unmultiplied factor to keep its aspect. It then drops the sprite to the screen bottom, shifted
 * sideways by whole view widths.
 */
using UnityEngine;

public class ResizeToCameraWidthSnapBtm : MonoBehaviour
{
	Vector3 BGSize;
	float distance;
	float bottomBorder;
	public int xPositionMultiplier;
	public float xScaleMultiplier = 1.0f;
	
	void Awake()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
			
		float worldScreenHeight = Camera.main.orthographicSize * 2f;
		
		float resizeValue = worldScreenHeight / Screen.height * Screen.width;
		
		transform.localScale = new Vector3(resizeValue / sr.sprite.bounds.size.x * xScaleMultiplier, resizeValue/sr.sprite.bounds.size.x, 1);
		BGSize = renderer.bounds.size;
		distance = (transform.position - Camera.main.transform.position).z;
		// Half the scaled height above the bottom edge rests a center-pivoted sprite's lower edge
		// on that edge.
		bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0, distance)).y + BGSize.y / 2;
		
		transform.position = new Vector3((transform.position.x + resizeValue * xPositionMultiplier), bottomBorder, transform.position.z);
	}
}
