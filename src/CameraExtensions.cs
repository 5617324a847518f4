/*
 * Converts viewport depth to a normalized depth from -1 to 1 and back; the reverse method undoes
 * this before the viewport-to-world step.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static Vector3 WorldToNormalizedViewportPoint(this Camera camera, Vector3 point)
	{
		point = camera.WorldToViewportPoint(point);
		if (camera.isOrthoGraphic)
		{
			// Orthographic depth is linear: near 1, far 11 and distance 6 give 2*5/10-1 = 0.
			point.z = 2f * (point.z - camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane) - 1f;
		}
		else
		{
			// Perspective depth follows 1/z, so most of the range lies close to the near plane.
			point.z = (camera.farClipPlane + camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane) + 1f / point.z * (-2f * camera.farClipPlane * camera.nearClipPlane / (camera.farClipPlane - camera.nearClipPlane));
		}
		return point;
	}

	public static Vector3 NormalizedViewportToWorldPoint(this Camera camera, Vector3 point)
	{
		if (camera.isOrthoGraphic)
		{
			point.z = (point.z + 1f) * (camera.farClipPlane - camera.nearClipPlane) * 0.5f + camera.nearClipPlane;
		}
		else
		{
			point.z = -2f * camera.farClipPlane * camera.nearClipPlane / (camera.farClipPlane - camera.nearClipPlane) / (point.z - (camera.farClipPlane + camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane));
		}
		return camera.ViewportToWorldPoint(point);
	}
}
