/*
 * Eases the camera's x toward the target's on each physics step with SmoothDamp, keeping the
 * camera's own y and z.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour {

	public Transform target;
	public Vector2 minMax;
	public float dampTime = 0.15f;
	/// <summary>
	/// Carried between calls, since SmoothDamp updates it through ref.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	
	void FixedUpdate () {
		if (target)
		{
			Vector3 point = camera.transform.position;
			Vector3 viewportPoint = camera.WorldToViewportPoint(new Vector3(target.position.x, camera.transform.position.y, -10f));
			Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, camera.transform.position.y, viewportPoint.z));

			Vector3 destination = transform.position + delta;
			// Clamps both the start and goal x to minMax only when both limits are nonzero; a zero
			// limit turns clamping off.
			if (minMax.x != 0 && minMax.y != 0)
				transform.position = Vector3.SmoothDamp(new Vector3(Mathf.Clamp(transform.position.x, minMax.x, minMax.y), transform.position.y, point.z), new Vector3(Mathf.Clamp(destination.x, minMax.x, minMax.y), point.y, point.z), ref velocity, dampTime);
			else
				transform.position = Vector3.SmoothDamp(new Vector3(transform.position.x, transform.position.y, point.z), new Vector3(destination.x, point.y, point.z), ref velocity, dampTime);
		}
	}
}
