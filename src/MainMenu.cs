using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
		}
	}
	public void ButonClicked(){
		// Dispatch goes by the selected button's object name, so renaming a button in the scene
		// stops its action.
		string btnName = EventSystem.current.currentSelectedGameObject.name;
		if(btnName == "btnPlay"){
			Application.LoadLevel("LevelSelection");
		}
		if(btnName == "btnMore"){
			Application.OpenURL("https://play.google.com");		//This method for open browser with given url.
		}
		if(btnName == "btnExit"){
			exit ();
		}
	}
	public void exit(){
		// AndroidJavaClass works only in an Android build.
		AndroidJavaClass ajc=new AndroidJavaClass("com.unity.www.MainActivity");
		ajc.CallStatic("exit");
	}

}
