/*
 * Counts `sec` down by frame time and writes it as minutes:seconds into the Text on this
 * GameObject. Below zero it clears the text and shows the failure dialog, and it requests an
 * interstitial ad from AdManager only the first time.
 */
using UnityEngine;
using UnityEngine.UI;


public class CountDownTimer : MonoBehaviour {

	public float sec = 180;   //time for counting down
	float min;
	float hr;
	float tmpSecond; 
	Text countDownTime; 
	public GameObject failedDialog;
	//插屏
	public bool openInsert;

	// Use this for initialization
	void Start () {
		countDownTime = GetComponent <Text>();
	}
	
	// Update is called once per frame
	void Update () {
		CountDownTimerMethod();
	}

	void CountDownTimerMethod() {
		sec -= Time.deltaTime;
		if(sec > 59){
			min = (sec / 60);
			countDownTime.text = (int)min + ":" + (int)(sec % 60); 
		}else if(sec > 0){
			countDownTime.text = "00:" + (int)sec; 
		}
		else{
			countDownTime.text = string.Empty;
		}
		if(sec < 0){
			failedDialog.SetActive(true);
			//插屏
			if (openInsert==false) {
				// The flag is set before the call, so the ad is requested once even though the
				// failure dialog is activated again every frame after time runs out.
				openInsert = true;
				Debug.Log("插屏 失败");
				AdManager.admanager_obj.openInsertAd(0);
			}
		}
	}
}
