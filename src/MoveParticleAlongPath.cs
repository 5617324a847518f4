/*
 * Spawns a copy of the trail prefab at the first waypoint and moves it along all waypoints with
 * iTween over moveTime seconds, facing along the path; on arrival, trailComplete destroys the copy
 * after its child particle system's duration.
 */
using UnityEngine;

public class MoveParticleAlongPath : MonoBehaviour 
{
	public GameObject trail;
	public Transform[] trailWaypoints;
	public float moveTime = 1f;
	[HideInInspector]
	public GameObject clonedTrail;
	ParticleSystem particles;
	
	
	public void playMoveAlongPath ()
	{
		clonedTrail = Instantiate(trail, trailWaypoints[0].position, Quaternion.identity) as GameObject;
		
		iTween.MoveTo(clonedTrail, iTween.Hash("path", trailWaypoints, "orienttopath", true, "axis", "x", "lookahead", 1f, "time", moveTime, "EaseType", "easeInQuad", "oncomplete", "trailComplete", "oncompletetarget", this.gameObject));
	}
	
	void OnDrawGizmos ()
	{
		iTween.DrawPath(trailWaypoints);
	}

	void trailComplete ()
	{
		particles = clonedTrail.GetComponentInChildren<ParticleSystem>();
		if(particles)
		{
			// A copy with no ParticleSystem among its children is left in the scene.
			Destroy(clonedTrail, particles.duration);
		}
	}
}
