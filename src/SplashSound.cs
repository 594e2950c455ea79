/*
 * Plays a sound and spawns a splash particle, destroyed after three seconds, whenever an object
 * named Player enters this trigger.
 */
using UnityEngine;

public class SplashSound : MonoBehaviour {
	public GameObject splashParticle,car;
	public float xPosDiff,zPosDiff;

	// Use this for initialization
	void Start () {
		// Start offset from car to particle; each clone keeps this offset relative to the entering
		// object.
		xPosDiff = splashParticle.transform.position.x - car.transform.position.x;
		zPosDiff = splashParticle.transform.position.z - car.transform.position.z;

	}

	void OnTriggerEnter(Collider other) {
		
		if (other.name.Equals("Player")) {
		



			gameObject.GetComponent<AudioSource>().Play();
			GameObject clone= Instantiate(splashParticle, new Vector3(xPosDiff+other.transform.position.x,splashParticle.transform.position.y,zPosDiff+other.transform.position.z), Quaternion.identity);
			Destroy(clone,3.0f);
		}
	}
}
