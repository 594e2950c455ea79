/*
 * This script sits on a station trigger. Each frame it runs the level countdown, shows the train's
 * distance to this object and, while the player is inside the trigger, drains a stop timer. Awake
 * reads the saved "level" from PlayerPrefs to set the station target and time limit before Start
 * fills the HUD. When a collider leaves after the stop timer went below zero, a station is counted
 * in GlobalVariables. Reaching the target shows the completion dialog, saves progress and requests
 * an ad. Every exit resets the stop timer and switches which of the two station objects is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class DestinationPointScript : MonoBehaviour {

	GameObject player;
	/// <summary>
	/// This is how many seconds the player must stay inside the trigger before the door button
	/// unlocks. OnTriggerExit sets it back to 3 each time.
	/// </summary>
	public float timeCounter=3;
	bool doorOpen=true;

	public Text txtNextStaitonDistance,txtNextStation,txtOpenCloseDoor,txtPassedStation,txtWarning;
	bool playerStayed;
	public Button btnOpenCloseDoor;
	string currentGameObjectName;
	public GameObject stationOne,stationTwo;
	public Text txtLevelName,txtEarnedCoins,txtCoveredStations,txtStatioNumber,txtTargetCoveredStations;
	int coveredStations,stationNumber,earnCoins;
	public GameObject completedDialog,failedDialog,PauseDialog;
	public Slider sliderRace;
	bool btnClicked;
	public Text countDownTime;
	public float sec = 180;   //time for counting down
	float min;
	public int totalStationsToBeCovered=5;
	int levelNumber;

	void Awake()
	{
		// With no saved level this defaults to 1. Levels 1 to 3 keep the inspector value of sec,
		// and a level outside 1 to 9 keeps the inspector values of both fields.
		levelNumber=PlayerPrefs.GetInt ("level", 1);
		if (levelNumber == 1) {
			totalStationsToBeCovered = 5;
		}
		if (levelNumber == 2) {
			totalStationsToBeCovered = 8;
		}
		if (levelNumber == 3) {
			totalStationsToBeCovered = 12;
		}
		if (levelNumber == 4) {
			totalStationsToBeCovered = 12;
			sec=150;
		}
		if (levelNumber == 5) {
			totalStationsToBeCovered = 12;
			sec=140;
		}
		if (levelNumber == 6) {
			totalStationsToBeCovered = 14;
			sec=150;
		}
		if (levelNumber == 7) {
			totalStationsToBeCovered = 15;
			sec=150;
		}
		if (levelNumber == 8) {
			totalStationsToBeCovered = 20;
			sec=160;
		}
		if (levelNumber == 9) {
			totalStationsToBeCovered = 30;
			sec=200;
		}
	}

	void Start () {
		Time.timeScale = 1;
		GlobalVariables.coveredStation = 0;

		player = GameObject.FindGameObjectWithTag ("Main Player");
		btnOpenCloseDoor.interactable = false; //disable the openclose button
		currentGameObjectName = this.gameObject.name;
		// The displayed level comes from the scene build index, not from levelNumber: the scene at
		// index 3 is shown as 1.
		int lev = Application.loadedLevel-2;
		txtLevelName.text = "关卡: "+lev+"/9";
		txtTargetCoveredStations.text = "剩余车站:" + coveredStations + "/" + totalStationsToBeCovered;
		txtNextStation.text = "距离下一站:";
		txtPassedStation.text = "即将到站,准备停车";
		txtWarning.text = "!危险!请停车";
		txtOpenCloseDoor.text = "开门";
	}

	void CountDownTimerMethod() {
		// Once the completion dialog is up, the timer freezes and can no longer show the failure
		// dialog.
		if (completedDialog.activeSelf)
			return;   // the countdown stops once the level is completed
		sec -= Time.deltaTime;
		// Seconds are not zero-padded: for sec = 125.7, min is 2.095 and the text is "2:5".
		if (sec > 59) {
			min = (sec / 60);
			countDownTime.text = (int)min + ":" + (int)(sec % 60); 
		} else if (sec > 0) {
			countDownTime.text = "00:" + (int)sec; 
		}else {
			countDownTime.text = string.Empty;
		}
		if(sec < 0){
			failedDialog.SetActive(true);
		}
	}
	// Update is called once per frame
	void Update () {
		CountDownTimerMethod();

		// The distance is rounded to whole units first, then doubled and divided by 1000, so 120
		// units shows as 0.24.
		float distance = Mathf.Round(Vector3.Distance(player.transform.position,this.transform.position)); //measure distance between train and next staion
		double distanceInKms = System.Math.Round((distance * 2 / 1000),2);  //to convert into kilometers
		txtNextStaitonDistance.text = distanceInKms+" 公里";
		if (playerStayed) {
			timeCounter -= Time.deltaTime;
		}
		// The warning shows only at about 50 to 125 rounded units from this station.
		if (distanceInKms < 0.25 && distanceInKms > 0.1) {
			txtPassedStation.gameObject.SetActive (true);
		} else {
			txtPassedStation.gameObject.SetActive (false);
		}
		// Between the first and second press of the door button, the slider is forced back to 0
		// every frame.
		if (!doorOpen) {
			sliderRace.value=0;
		}
	}

	/// <summary>
	/// This runs on each physics step while the collider is inside. playerStayed lets Update drain
	/// timeCounter, and the door button unlocks only once that reaches 0.
	/// </summary>
	void OnTriggerStay (Collider col){  //check player is staying
		if (col.CompareTag ("Main Player")) {
			playerStayed = true;
			if (timeCounter <= 0) {
				btnOpenCloseDoor.interactable = true;
				txtNextStation.gameObject.SetActive (false); //display when the door is open
				txtOpenCloseDoor.gameObject.SetActive (true);
			}else {
				btnOpenCloseDoor.interactable = false;
				txtNextStation.gameObject.SetActive (true);
				txtOpenCloseDoor.gameObject.SetActive (false);
			}
		}
	}
	void OnTriggerExit (Collider col){  //check player is leave the collider
		// There is no tag check here, so any collider leaving the trigger runs this method.
		stationNumber = RoadGenerator.roadBlockCount;
		txtStatioNumber.text = "" + stationNumber;
		// If timeCounter is exactly 0, neither branch runs and no station is counted.
		if(timeCounter > 0){
			txtNextStation.gameObject.SetActive (true); //display when the train is 
			txtOpenCloseDoor.gameObject.SetActive (false);
			btnOpenCloseDoor.interactable = false;
			playerStayed = false;
		} else if(timeCounter < 0){
			// The chained assignment increments the shared counter and copies it locally. Start
			// resets the shared counter to 0 on each scene load.
			coveredStations = GlobalVariables.coveredStation += 1; //measure total counts and incremented by 1 and it stores in the global variable class
			txtCoveredStations.text = "" + coveredStations;
			txtTargetCoveredStations.text = "剩余车站:" + coveredStations + "/" + totalStationsToBeCovered;
			// The shown coins are the global value plus 948 each time; GlobalVariables.earnedCoins
			// itself is not changed here.
			earnCoins = GlobalVariables.earnedCoins + 948; //coins earned, based on the total in the global variable class
			txtEarnedCoins.text = "" + earnCoins;
			txtOpenCloseDoor.text = "开门";

			// Only the exit that makes the count equal the target completes the level. On level 9
			// no cleared flag is written and the saved level stays 9.
			if(coveredStations == totalStationsToBeCovered){
				completedDialog.SetActive (true);
				if (levelNumber == 1) {
					PlayerPrefs.SetInt ("level1Cleared", 1);
					PlayerPrefs.SetInt ("level", 2);
				}
				if (levelNumber == 2) {
					PlayerPrefs.SetInt ("level2Cleared", 1);
					PlayerPrefs.SetInt ("level", 3);
				}
				if (levelNumber == 3) {
					PlayerPrefs.SetInt ("level3Cleared", 1);
					PlayerPrefs.SetInt ("level", 4);
				}
				if (levelNumber == 4) {
					PlayerPrefs.SetInt ("level4Cleared", 1);
					PlayerPrefs.SetInt ("level", 5);
				}
				if (levelNumber == 5) {
					PlayerPrefs.SetInt ("level5Cleared", 1);
					PlayerPrefs.SetInt ("level", 6);
				}
				if (levelNumber == 6) {
					PlayerPrefs.SetInt ("level6Cleared", 1);
					PlayerPrefs.SetInt ("level", 7);
				}
				if (levelNumber == 7) {
					PlayerPrefs.SetInt ("level7Cleared", 1);
					PlayerPrefs.SetInt ("level", 8);
				}
				if (levelNumber == 8) {
					PlayerPrefs.SetInt ("level8Cleared", 1);
					PlayerPrefs.SetInt ("level", 9);
				}
				PlayerPrefs.Save ();
				//插屏
				Debug.Log("插屏 胜利");
				AdManager.admanager_obj.openInsertAd(0);
			}
		}
		// Every exit resets this, so the next stop needs a full 3 seconds of staying again.
		timeCounter = 3; //again set to 3. it due to player after trigger exit again stay
		playerStayed = false;
		// The two planks alternate: leaving either one enables the other station and disables its
		// own.
		if (currentGameObjectName == "destinationPlank2") {
			stationOne.SetActive (true);
			stationTwo.SetActive (false);
		} else if (currentGameObjectName == "destinationPlank1") {
			stationOne.SetActive (false);
			stationTwo.SetActive (true);
		}
	}
	/// <summary>
	/// The first press changes the door label. The second press hides it, and OnTriggerStay shows
	/// it again while the timer is at or below 0.
	/// </summary>
	public void OpenCloseDoor() { // method for changing the name of door after the player stops and open the door and after the train start moving.
		if (doorOpen) {
			doorOpen = false;
			txtOpenCloseDoor.text = "关门";
		} else {
			doorOpen = true;
			txtOpenCloseDoor.gameObject.SetActive (false);
		}
	}
}
