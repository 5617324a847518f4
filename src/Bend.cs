/*
 * Each frame curls the mesh into an arc of radius 1/force, rebuilding it from the vertices
 * captured in Start; a force of 0 restores the original shape.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class Bend : MonoBehaviour
{
	private Vector3[] original;

	private Mesh mesh;

	public float force;

	private void Start()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		mesh = meshFilter.mesh;
		original = mesh.vertices;
	}

	private void Update()
	{
		if (force == 0f)
		{
			mesh.vertices = original;
			mesh.RecalculateNormals();
			return;
		}
		Vector3[] vertices = mesh.vertices;
		float radius = 1f / force;
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 vertex = copy(original[i]);
			// z sets the angle along the arc and x the distance from it; with force 0.5 the radius
			// is 2 and the origin maps to itself.
			float angle = Mathf.PI / 2f + force * vertex.z;
			vertices[i].z = -Mathf.Cos(angle) * (radius + vertex.x);
			vertices[i].x = Mathf.Sin(angle) * (radius + vertex.x) - radius;
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}

	private Vector3 copy(Vector3 orig)
	{
		return new Vector3(orig.x, orig.y, orig.z);
	}
}
