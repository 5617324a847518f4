/*
 * In Start, makes the mesh render from both sides by adding a second copy of every vertex and
 * triangle that faces the opposite way.
 */
using UnityEngine;

public class DoubleSidedPlane : MonoBehaviour
{
	void Start ()
	{
		var m = GetComponent<MeshFilter> ().mesh;
		var verts = m.vertices;
		var uvs = m.uv;
		var normals = m.normals;
		var vertsLength = verts.Length;

		var newVerts = new Vector3[vertsLength * 2];
		var newUvs = new Vector2[vertsLength * 2];
		var newNormals = new Vector3[vertsLength * 2];

		for (var n = 0; n < vertsLength; n++) {
			// The copies sit at n + vertsLength and keep the same position and UV, but their
			// normals are negated so lighting works on the back.
			newVerts [n] = newVerts [n + vertsLength] = verts [n];
			newUvs [n] = newUvs [n + vertsLength] = uvs [n];
			newNormals [n] = normals [n];
			newNormals [n + vertsLength] = -normals [n];
		}

		var tris = m.triangles;
		var trisLength = tris.Length;
		var newTris = new int[trisLength * 2];

		for (var j = 0; j < trisLength; j += 3) {
			newTris [j + 0] = tris [j + 0];
			newTris [j + 1] = tris [j + 1];
			newTris [j + 2] = tris [j + 2];
			var j2 = j + trisLength;
			newTris [j2 + 0] = tris [j + 0] + vertsLength;
			// Swapping the last two indices reverses the winding order: with 4 vertices, triangle
			// (0,1,2) becomes (4,6,5).
			newTris [j2 + 2] = tris [j + 1] + vertsLength;
			newTris [j2 + 1] = tris [j + 2] + vertsLength;
		}

		m.vertices = newVerts;
		m.uv = newUvs;
		m.normals = newNormals;
		m.triangles = newTris;
	}
}
