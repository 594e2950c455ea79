using UnityEngine;

public class LoadingScript : MonoBehaviour {

	// Goes on to the level that the level selection stored.
	void Start () {
		Application.LoadLevel ("Level " + PlayerPrefs.GetInt ("level", 1));
	}
}
