/*
 * Destroys a non-looping particle effect's object after its duration plus the extra delay; looping
 * effects stay.
 */
using UnityEngine;

public class ParticleAutoDestruct : MonoBehaviour
{
	private ParticleSystem particle;
	public float additionalDestructionDelay = 0.0f;
	// Use this for initialization
	void Start ()
	{		
		particle = GetComponent<ParticleSystem> ();
		if (!particle.loop) {
			Destroy (gameObject, particle.duration + additionalDestructionDelay);
		}
	}
}
