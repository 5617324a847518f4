using UnityEngine;

public class RopeRenderer : MonoBehaviour 
{
	public Transform[] linePoints;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	
	// Use this for initialization
	void Start () {
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.07f,0.07f);
		// Vertex count is fixed here from linePoints, so the array must not grow after Start or
		// SetPosition gets an out-of-range index.
		lineRenderer.SetVertexCount(linePoints.Length);
		lineRenderer.renderer.sortingOrder = 0;
	}
	
	void FixedUpdate () 
	{
		//* have to place script on the object named "Rope" which is the parent of the Linerenderer
		LineRenderer lr = GetComponent<LineRenderer>();
		// Copies every point each physics step so the line follows the points as they move.
		for (int i = 0; i < linePoints.Length; i++)
		{
			lr.SetPosition(i,linePoints[i].position);
		}
	}
}
