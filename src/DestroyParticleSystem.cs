using UnityEngine;

public class DestroyParticleSystem : MonoBehaviour {
	
	void Start()
	{
		float lifeTime = GetComponent<ParticleSystem>().duration; //time after instantiation you want to destroy the object
  		// This destroys the parent object, not only this one, after one cycle of the particle
  		// system. The object must have a parent, or this throws.
  		Destroy(gameObject.transform.parent.gameObject, lifeTime);
	}
		
}
