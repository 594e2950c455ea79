/*
 * Moves the train backward along its local forward axis each frame, at a speed scaled by a UI
 * throttle value, and shows a distance reading measured from a starting point. After SliderUp the
 * throttle drains each frame. A brake slider above 0.9 holds the throttle at zero until the brake
 * falls below 0.5. Other handlers load scenes, sound a horn and toggle the wipers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainController : MonoBehaviour {

	public Slider raceSlider;
	public float speed;
	Rigidbody rigidBody;

	private float sliderValue;
	private bool sliderUp;
	public Text txtSliderValue;
	float tempSliderValue;
	bool maxSliderVal;
	bool brakeDown;
	bool wiperAnim;
	public Animation  anim1;
	public Animation anim2;
	public GameObject startingPoint;

	public Text txtTotalCoveredDistance;

	// Use this for initialization
	void Start () {
	
		sliderValue = raceSlider.value;
	
		Time.timeScale=1;
	}
	
	// Update is called once per frame
	void Update () {

		 float dis= Mathf.Round (Vector3.Distance(startingPoint.transform.position, transform.position));
		// The shown value is dis/1000*2 rounded, so 1500 units gives 3.
		txtTotalCoveredDistance.text =  "" + Mathf.Round (dis/1000*2);

		// The throttle drops 0.008 per frame, so how fast it drains depends on frame rate.
		if(sliderUp && sliderValue>0)
		{
			sliderValue = sliderValue - .008f;     // Decrease slider value
			raceSlider.value = sliderValue;

		}
		if(sliderValue>0)
		{
			transform.Translate (-Vector3.forward * Time.deltaTime * sliderValue* speed);
			
		} 
		
		txtSliderValue.text = "Slider Value " + sliderValue;

		// This runs after the move, so the frame the brake engages still moves the train.
		if(brakeDown)
			sliderValue = 0;

		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
		}
		
		
		
	}

	public void ChangeSliders(){


		if(sliderValue<0.3){

		}

		if(!brakeDown)
		{
			// Slider changes are ignored while the brake holds, which keeps the throttle at zero.
			sliderValue = raceSlider.value;

		}
	}

	public void SliderUp(){
		sliderUp=true;
		Debug.Log ("Slider Up");
	}
	public void SliderDown(){
		sliderUp=false;
	}
	public void TrainHorn(AudioSource trainHorn){

	
		trainHorn.Play ();
	}

	public void BrakeSliderChange(float brakeSliderValue){


		if(brakeSliderValue>0.9f){
			brakeDown=true;
			raceSlider.value = 0;
		}
		else if(brakeSliderValue<0.5f)
		{
			brakeDown=false;
		}

	}


	public void NextLevel(){
		
		int levelCount= PlayerPrefs.GetInt("level",1);
		
		
		Application.LoadLevel("Level " + levelCount);

	}
	
	public void Back(){
		
		Application.LoadLevel("LevelSelection");
	}
	
	public void Replay(){
		
		
		Application.LoadLevel (Application.loadedLevel);

	}

	public void PlayWiper(){
		if(!wiperAnim){
			anim1.Play();
			anim2.Play();
			wiperAnim = true;
		}
		else{
			anim1.Stop();
			anim2.Stop();
			wiperAnim = false;
		}
	}

}
