/*
 * Makes a mesh ripple by rebuilding every vertex's height from a sine of time and its original y
 * and z, then recalculating normals.
 */
using UnityEngine;

public class DistortPhoto : MonoBehaviour
{

	public float scale = 0.15f;
	public float speed = 5f;
	public float sineWaveAmplitude = 0.3f;

	private Vector3[] baseVertices;

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.frameCount % 2 != 0)
			return;
		
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		
		if (baseVertices == null) {
			// The rest shape is cached once, so each wave starts from it and does not build on the
			// previous result.
			baseVertices = mesh.vertices;
		}

		Vector3[] vertices = new Vector3[baseVertices.Length];
		for (int i = 0; i < vertices.Length; i++) {
			Vector3 vertex = baseVertices [i];
			vertex.y = Mathf.Sin (Time.time * speed + vertex.y + vertex.z * sineWaveAmplitude) * scale;
			vertices [i] = vertex;
		}

		mesh.vertices = vertices;
		mesh.RecalculateNormals ();
	}
}
