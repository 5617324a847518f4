using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class Bend : MonoBehaviour
{
	private Vector3[] original;

	private Mesh mesh;

	public float force;

	/// <summary>
	/// Every frame bends from the stored original vertices, so the bend never accumulates.
	/// </summary>
	private void Start()
	{
		MeshFilter meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = meshFilter.mesh;
		original = mesh.vertices;
	}

	private void Update()
	{
		// Zero force restores the flat mesh and also avoids the 1 / force division.
		if (force == 0f)
		{
			mesh.vertices = original;
			mesh.RecalculateNormals();
			return;
		}
		Vector3[] vertices = mesh.vertices;
		int num = vertices.Length;
		// Wraps x/z around a circle of radius 1 / force. With force 0.5 the radius is 2, and a
		// vertex at x = 0, z = 0 stays at the origin. y is untouched.
		float num2 = 1f / force;
		for (int i = 0; i < num; i++)
		{
			Vector3 vector = copy(original[i]);
			float z = vector.z;
			float x = vector.x;
			float num3 = Mathf.PI / 2f + force * z;
			float num4 = Mathf.Sin(num3) * (num2 + x);
			float num5 = Mathf.Cos(num3) * (num2 + x);
			vertices[i].z = 0f - num5;
			vertices[i].x = num4 - num2;
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}

	private Vector3 copy(Vector3 orig)
	{
		return new Vector3(orig.x, orig.y, orig.z);
	}
}
