/*
 * Stretches this object to span the main orthographic camera's view, then moves it so its
 * renderer's left and top edges sit on the view's left and top edges. It then sets the height of
 * each assigned vignette element from the scaled background size. All of this runs once in Awake,
 * so later screen or camera changes are not picked up.
 */
using UnityEngine;

public class ResizeChildSpritesToCamera : MonoBehaviour {
	
	private Vector3 BGSize;
	private float distance;
	private float leftBorder;
	private float rightBorder;
	private float bottomBorder;
	private float topBorder;
	
	public Transform[] vignetteElements;
	
	void Awake(){
		
		float worldCameraHeight = Camera.main.orthographicSize * 2;
		// Width is the view height times the screen aspect; e.g. orthographicSize 5 on 1920x1080
		// gives height 10 and width 10/1080*1920 ≈ 17.78.
		float worldCameraWidth = ((worldCameraHeight / Screen.height) * Screen.width); 
		
		// Dividing by fixed divisors gives the scale factors; with the example above, 17.78/20.48
		// ≈ 0.87 horizontally.
		float widthConversion = worldCameraWidth/20.48f;
		float heightConversion = worldCameraHeight/15.36f;
		
		
		transform.localScale = new Vector3 (widthConversion, heightConversion, 1);
		
		//get the size of the background and position of camera in world space
		BGSize = (renderer.bounds.size);
		// This z offset is the depth passed to ViewportToWorldPoint, so the edges are measured in
		// this object's plane.
		distance = (transform.position - Camera.main.transform.position).z;
		
		//get the borders of the screrboard
		leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0,distance)).x + BGSize.x/2;
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1,0,distance)).x - BGSize.x/2;
		bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,0,distance)).y + BGSize.y/2;
		topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0,1,distance)).y - BGSize.y/2;
		
		//update the position accordingly
		transform.position = new Vector3 (leftBorder,topBorder, transform.position.z);
		
		for(int i = 0;i < vignetteElements.Length;i++){
			if(vignetteElements[i] != null){
				// Null entries are skipped; only y changes, to half the scaled background height
				// times heightConversion again, and x and z are kept.
				vignetteElements[i].position = new Vector3(vignetteElements[i].position.x,BGSize.y/2 * heightConversion, vignetteElements[i].position.z);
			}
		}
	}
	
	
}
