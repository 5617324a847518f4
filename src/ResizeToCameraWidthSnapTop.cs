/*
 * Stretches the sprite across the camera's visible world width and scales its height by the
 * unmultiplied factor to keep its aspect. It then lifts the sprite to the screen top, shifted
 * sideways by whole view widths.
 */
using UnityEngine;

public class ResizeToCameraWidthSnapTop : MonoBehaviour
{
	Vector3 BGSize;
	float distance;
	float topBorder;
	public float xPositionMultiplier;
	public float xScaleMultiplier=1.0f;
	
	void Awake()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
			
		float worldScreenHeight = Camera.main.orthographicSize * 2f;
		
		float resizeValue = worldScreenHeight / Screen.height * Screen.width;
		
		transform.localScale = new Vector3(resizeValue / sr.sprite.bounds.size.x * xScaleMultiplier, resizeValue/sr.sprite.bounds.size.x, 1);
		BGSize = renderer.bounds.size;
		distance = (transform.position - Camera.main.transform.position).z;
		// Half the scaled height below the top edge puts a center-pivoted sprite's upper edge on
		// that edge.
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,1, distance)).y - BGSize.y / 2;
		
		transform.position = new Vector3((transform.position.x + resizeValue * xPositionMultiplier), topBorder, transform.position.z);
	}
}
