/*
 * On Start, moves the object once to a main-camera edge. The half-extents are aspect times
 * orthographicSize across and orthographicSize up, and the offsets are added to them.
 */
using UnityEngine;

/// <summary>
/// Helper script that can offset a position from the edge of a screen. 
/// </summary>
public class ScreenRelativePosition : MonoBehaviour
{
    public enum ScreenEdge
    {
		LEFT = 0,
        RIGHT = 1,
        TOP = 2,
        BOTTOM = 3,
    }	
    public ScreenEdge screenEdge;
    public float yOffset;
    public float xOffset;

    void Start ()
		{
			Vector3 newPosition = transform.position;
			Camera mainCamera = Camera.main;
			switch ( screenEdge )
			{
				case ScreenEdge.RIGHT:
					// Edges are measured from world origin, not the camera position, and the other
					// axis is set straight to its offset. With size 5 and aspect 16/9 the right
					// edge is about 8.89, so an xOffset of -1 gives 7.89.
					newPosition.x = mainCamera.aspect * mainCamera.orthographicSize + xOffset;
					newPosition.y = yOffset;
					break;
				case ScreenEdge.TOP:
					newPosition.y = mainCamera.orthographicSize + yOffset;
					newPosition.x = xOffset;
					break;
				case ScreenEdge.LEFT:
					newPosition.x = -mainCamera.aspect * mainCamera.orthographicSize + xOffset;
					newPosition.y = yOffset;
					break;
				case ScreenEdge.BOTTOM:
					newPosition.y = -mainCamera.orthographicSize + yOffset;
					newPosition.x = xOffset;
					break;
			}
			transform.position = newPosition;
		}
}
