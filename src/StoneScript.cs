using UnityEngine;

/// <summary>
/// On the stone prefab that GameController spawns: the car touching it fails the level.
/// </summary>
public class StoneScript : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if (other.name.Equals ("Player")) {
			GlobalVariables.levelFailed = true;
		}
	}
}
