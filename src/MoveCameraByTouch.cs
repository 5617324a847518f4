/*
 * Scrolls the main camera sideways from first-touch drags, or from the Horizontal axis in the
 * Windows editor, keeping it between LevelMin and LevelMax. Update computes the static translation
 * and desiredPosition, and LateUpdate adds translation to the camera. Both skip their work while
 * DataManager reports a pause.
 */
using UnityEngine;

public class MoveCameraByTouch : MonoBehaviour
{
	public float LevelMax;

	public float LevelMin;

	public float ScrollSpeed = 0.25f;

	private float timeTouchPhaseEnded;

	private float inertiaDuration = 1f;

	private Vector2 touchDeltaPosition;

	private float frameVelocity;

	private float leftBorder;

	private float rightBorder;

	private float bottomBorder;

	private float topBorder;

    /// <summary>
    /// Read once, when the component is created.
    /// </summary>
    private RuntimePlatform platform = Application.platform;
    public static Vector3 desiredPosition;

    public static Vector3 translation;

	private void Update()
	{
		if (DataManager.Instance.isPaused)
			return;

		translation = Vector3.zero;

		if (platform==RuntimePlatform.WindowsEditor)
		{
			translation += new Vector3(Input.GetAxis("Horizontal") * ScrollSpeed, 0f, 0f);
		}

		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			translation.x = 0f;
			timeTouchPhaseEnded = 0f;
			frameVelocity = 0f;
		}
		else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			touchDeltaPosition = Input.GetTouch(0).deltaPosition;
			translation.x += touchDeltaPosition.x * -ScrollSpeed * Time.deltaTime;
		}
		else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && Input.GetTouch(0).tapCount == 0)
		{
			timeTouchPhaseEnded = Time.time;
		}
		// Entered when a release time is set and the next x stays below LevelMax, or whenever the
		// next x stays above LevelMin.
		if ((timeTouchPhaseEnded != 0f && Camera.main.transform.position.x + translation.x < LevelMax) || Camera.main.transform.position.x + translation.x > LevelMin)
		{
			// Inertia fades linearly from the last drag delta: delta 20, speed 0.25 and deltaTime
			// 0.02 give -0.1 at release and -0.05 half a second later, and Lerp yields 0 once
			// progress reaches 1.
			float inertiaProgress = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
			frameVelocity = Mathf.Lerp(-touchDeltaPosition.x * ScrollSpeed * Time.deltaTime, 0f, inertiaProgress);
			// Caps inertia at 0.1 units per frame in either direction.
			if (frameVelocity >= 0.1f)
			{
				frameVelocity = 0.1f;
			}
			else if (frameVelocity <= -0.1f)
			{
				frameVelocity = -0.1f;
			}
			translation.x += frameVelocity;
		}
		if (frameVelocity == 0f)
		{
			timeTouchPhaseEnded = 0f;
		}
		desiredPosition = Camera.main.transform.position + translation;
		// Reaching a bound snaps the camera onto it and clears translation and inertia, so
		// LateUpdate adds nothing.
		if (desiredPosition.x <= LevelMin)
		{
			translation.x = 0f;
			desiredPosition.x = LevelMin;
			timeTouchPhaseEnded = 0f;
			frameVelocity = 0f;
			Camera.main.transform.position = new Vector3(LevelMin, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
		else if (desiredPosition.x >= LevelMax)
		{
			translation.x = 0f;
			desiredPosition.x = LevelMax;
			timeTouchPhaseEnded = 0f;
			frameVelocity = 0f;
			Camera.main.transform.position = new Vector3(LevelMax, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
	}

	private void LateUpdate()
	{
		if (!DataManager.Instance.isPaused)
		{
			Camera.main.transform.position += translation;
		}
	}
}
