/*
 * Copies the SpriteRenderer's sorting layer and order onto the particle system's renderer at
 * start, so the particles sort together with the sprite.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(ParticleSystem))]
public class SetParticleRenderLayer : MonoBehaviour
{
	void Start() {

		SpriteRenderer rend = GetComponent<SpriteRenderer>();
		particleSystem.renderer.sortingLayerID = rend.sortingLayerID;
		particleSystem.renderer.sortingOrder = rend.sortingOrder;
	}

}
