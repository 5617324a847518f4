/*
 * Spawns a copy of the trail prefab at the first waypoint, parents it to this object keeping its
 * world position and eases it along the waypoints over moveTime; the scene view draws the path.
 */
using UnityEngine;

public class Page9MoveParticleAlongPath : MonoBehaviour {

	public GameObject trail;
	public Transform[] trailWaypoints;
	[HideInInspector]public GameObject clonedTrail;
	ParticleSystem particles;
	public float moveTime = 1.0f;


	public void playMoveAlongPath(){
		clonedTrail = (GameObject) Instantiate(trail,trailWaypoints[0].position,Quaternion.identity);
			clonedTrail.transform.SetParent(gameObject.transform,true);
			iTween.MoveTo(clonedTrail,iTween.Hash("path",trailWaypoints,"time",moveTime,"EaseType","easeOutExpo"));		
	}

	void OnDrawGizmos()
	{
		iTween.DrawPath(trailWaypoints);
	}
}
