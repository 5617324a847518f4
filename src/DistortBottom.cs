using UnityEngine;

/// <summary>
/// Ripples the mesh by offsetting every vertex from its original position with time-driven Perlin
/// noise.
/// </summary>
public class DistortBottom : MonoBehaviour {

	// The scale of the noise (the height of the water, if you will)
	public float scale = 1.0f;

    // The speed
    public float speed = 1.0f;
    
    // Do we want to effect the mesh on the x axis?
	public bool xAxis = true;

	// Do we want to effect the mesh on the y axis?
    public bool yAxis = false;

	// And Z?
    public bool zAxis = true;

	// Have we got to recalculate the normals?
    public bool recalculateNormals = false;
	
	// See if 'deformation' has been applied yet
	private Vector3[] baseVertices;
	private Vector3[] vertices;
	
	// A reference to the noise script
    private Perlin noise;
    
	// A reference to the mesh
    private Mesh mesh;

	void Start () 
	{ 
		// Create a new perlin noise generator and a reference to the mesh
		noise = new Perlin();
		// MeshFilter.mesh hands back this object's own mesh instance, so other objects sharing the
		// asset are not deformed.
		mesh = GetComponent<MeshFilter>().mesh;
	}

	
	void FixedUpdate () 
	{
		//Update every 2 frames only so that update rate doesn't drop to 30fps
		if(Time.frameCount % 2 != 0)
		{
			return;
		}
		
		
		//have the base vertices been deformed yet?
        if(baseVertices == null)
		{
			// Captured once. Every frame starts again from these positions, so offsets never
			// accumulate.
			baseVertices = mesh.vertices;
		}
		
		// Create a copy the same size (otherwise we just end up referring to the same object in memory
		vertices = new Vector3[baseVertices.Length];

		// 3d noise requires 3 inputs, the x, y, and z components of the current time (not the in game
		// time, but the current time during the game run - otherwise the speed of it depends on the
		// processing power of the phone/computer
		float timex = Time.time * speed + 0.1365143f;
		// Distinct offsets per axis keep the three noise fields from matching.
		float timey = Time.time * speed + 1.21688f;
		float timez = Time.time * speed + 2.5564f;

		// Go for every vertice in the mesh
		for (int i = 0; i < vertices.Length; i++) 
		{
			// Get one of the base vertices (the ones that aren't deformed)
			Vector3 vertex = baseVertices[i];
		
			// j = -scale/(i+10). With scale 1, vertex 0 gets -0.1 and vertex 90 gets -0.01, so
			// later vertices move less and their noise varies more slowly.
			float j = scale / -(i+10);
			
            if (xAxis) 
			{
				// Deform it on the x axis
				vertex.x += noise.Noise(timex + vertex.x * j, timex + vertex.y * j, timex + vertex.z * j) * j;
			}
			if (yAxis) 
			{
				// Or the y axis
				vertex.y += noise.Noise(timey + vertex.x * j, timey + vertex.y, timey + vertex.z * j) * scale;
			}
			if (zAxis) 
			{
				// Or the z axis
				vertex.z += noise.Noise(timez + vertex.x * j, timez + vertex.y * j, timez + vertex.z * j) * j;
			}
			
			// Apply the new vertex to the copy
			vertices[i] = vertex;
		}
		
		// Apply the new vertices to the mesh
		mesh.vertices = vertices;
		
		// Check if we want to recalculate the normals, Pretty CPU intensive
		if (recalculateNormals) 
		{
			mesh.RecalculateNormals();
		}
		
		// Recalculate the mesh
		mesh.RecalculateBounds();
	}
}
