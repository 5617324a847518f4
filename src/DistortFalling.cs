/*
 * Calling fallingAnimation on any instance sets the static photoCut flag, which every instance's
 * Update then reads, since the flag is shared.
 */
using UnityEngine;

public class DistortFalling : MonoBehaviour
{

	public static bool photoCut = false;
	

	public float scale = 0.1f;
	public float speed = 1f;
	public float sineWaveAmplitude = 1f;
	public bool recalculateNormals = false;
	private Vector3[] baseVertices;
	Quaternion rotation;
	float easing;
	float randomRotation;

	void Start ()
	{
	}

	void Update ()
	{
		if (photoCut) {
		}
	}

	public void fallingAnimation ()
	{
		photoCut = true;
	}
}
