/*
 * The checks cover the Loading scene picking the level stored in "level", each level's station
 * target and time limit, and how the throttle and brake sliders move the train. They also cover
 * when a station stop counts, plus winning, failing, replaying and unlocking the next level.
 * StopAtNextStation bundles one full stop: 3.2 s of braking is just past the 3 s wait that the
 * door test shows is needed before the door can be used.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainTests : GameTest {

	/// <summary>Drives 2.5 s at full throttle, from one station to the next, and waits there.</summary>
	static void StopAtNextStation () => Play ("slide raceSlider 1", "wait 2.5", "slide brakeSlider 1", "wait 3.2", "slide brakeSlider 0");

	static float TrainZ => Obj ("Train").transform.position.z;

	[Fact]
	public void LoadingStartsTheStoredLevel () {
		PlayerPrefs.SetInt ("level", 4);
		Program.Start ("Loading");
		Assert.Equal ("Level 4", Scene);
		// Besides the scene name, this checks that level 4 sits at build index 6.
		Assert.Equal (6, Application.loadedLevel);
	}

	[Theory]
	[InlineData (1, 5, "2:59")]
	[InlineData (4, 12, "2:29")]
	[InlineData (9, 30, "3:19")]
	public void EachLevelSetsItsTargetAndTime (int level, int target, string time) {
		PlayerPrefs.SetInt ("level", level);
		Program.Start ("Level " + level);
		// One 0.02 s step lets the level's first update fill in the labels before they are read.
		Play ("wait 0.02");
		Assert.Equal ("关卡: " + level + "/9", Text ("txtLevelName"));
		Assert.Equal ("剩余车站:0/" + target, Text ("txtTargetCoveredStations"));
		Assert.Equal (time, Text ("countDownTime"));
	}

	[Fact]
	public void ThrottleAndBrakeDriveTheTrainAndTheDistancesFollow () {
		Program.Start ("Level 1");
		Play ("slide raceSlider 1", "wait 1");
		Assert.Equal (-100, TrainZ, 2);
		Assert.Equal ("0.3 公里", Text ("txtNextStaitonDistance"));
		Assert.False (Obj ("txtPassedStation").activeSelf);
		Play ("up raceSlider", "wait 0.02");
		// Releasing the throttle lets it fall by 0.008 in one 0.02 s step, so it decays at about
		// 0.4 per second unless held.
		Assert.Equal ("Slider Value 0.992", Text ("txtSliderValue"));
		Play ("down raceSlider", "slide raceSlider 1", "wait 0.1");
		Assert.Equal ("Slider Value 1", Text ("txtSliderValue"));
		Play ("wait 0.5");
		// Half a second more at full throttle passes the first station and shows the
		// passed-station notice.
		Assert.True (Obj ("txtPassedStation").activeSelf);

		Play ("slide brakeSlider 1", "wait 0.02");
		float z = TrainZ;
		Play ("slide raceSlider 0.9", "slide brakeSlider 0.7", "wait 1");
		// With the brake at 0.7 against a throttle of 0.9, the train does not move for a whole
		// second.
		Assert.Equal (z, TrainZ);
		Play ("slide brakeSlider 0.4", "slide raceSlider 0.8", "wait 0.02");
		// Lowering the brake to 0.4 with the throttle at 0.8 moves the train within a single step.
		Assert.True (TrainZ < z);
	}

	[Fact]
	public void TheDoorOpensAfterThreeSecondsInsideAStationAndOnlyAFullStopCounts () {
		Program.Start ("Level 1");
		Play ("slide raceSlider 1", "wait 2.5", "slide brakeSlider 1", "wait 2.5");
		Button door = Obj ("btnOpenCloseDoor").GetComponent<Button> ();
		// After 2.5 s of braking the train is not yet allowed to open the door; it needs another
		// 0.7 s.
		Assert.False (door.interactable);
		Play ("wait 0.7");
		Assert.True (door.interactable);
		Play ("slide brakeSlider 0", "click btnOpenCloseDoor");
		// An open door changes the button label to its close text, and while the door is open the
		// throttle slider is held at 0.
		Assert.Equal ("关门", Text ("txtOpenCloseDoor"));
		Play ("slide raceSlider 1", "wait 0.1");
		Assert.Equal (0, Obj ("raceSlider").GetComponent<Slider> ().value);
		Play ("click btnOpenCloseDoor");
		Assert.False (Obj ("txtOpenCloseDoor").activeSelf);
		Play ("slide raceSlider 1", "wait 0.5");
		// The stop is only counted once the door is closed and the train pulls away.
		Assert.Equal ("1", Text ("txtCoveredStations"));

		// Passing the next two stations slowly without stopping counts neither; the second is the
		// first plank again, which waits the full 3 s anew.
		Play ("slide raceSlider 0.5", "wait 12");
		Assert.Equal ("1", Text ("txtCoveredStations"));
	}

	[Fact]
	public void FiveStopsWinLevelOneAndOpenLevelTwo () {
		Program.Start ("Level 1");
		StopAtNextStation ();
		StopAtNextStation ();
		// After two stops the remaining display reads 1/5 because the second stop is only credited
		// on departure.
		Assert.Equal ("剩余车站:1/5", Text ("txtTargetCoveredStations"));
		Assert.Equal ("948", Text ("txtEarnedCoins"));
		Assert.Equal ("2", Text ("txtStatioNumber"));
		Assert.False (Obj ("destinationPlank1").activeSelf);
		// Each counted stop moves the active destination plank to the next station.
		Assert.True (Obj ("destinationPlank2").activeSelf);
		StopAtNextStation ();
		StopAtNextStation ();
		StopAtNextStation ();
		Assert.False (Obj ("completedDialog").activeSelf);
		Play ("slide raceSlider 1", "wait 0.5");
		Assert.Equal ("5", Text ("txtCoveredStations"));
		Assert.Equal ("6", Text ("txtStatioNumber"));
		Assert.Equal ("3", Text ("txtTotalCoveredDistance"));
		// The completed dialog only appears after departing from the fifth stop.
		Assert.True (Obj ("completedDialog").activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("level1Cleared"));
		Assert.Equal (1, Ads);
		string time = Text ("countDownTime");
		Play ("slide raceSlider 0", "wait 180");
		// Once the level is complete the countdown freezes, so 180 s later there is still no
		// failed dialog.
		Assert.Equal (time, Text ("countDownTime"));
		Assert.False (Obj ("failedDialog").activeSelf);

		Play ("click btnNext");
		Assert.Equal ("Level 2", Scene);
		Assert.Equal ("关卡: 2/9", Text ("txtLevelName"));
		Assert.Equal ("剩余车站:0/8", Text ("txtTargetCoveredStations"));
		Program.Start ("LevelSelection");
		// The level-2 button is enabled when level selection loads again, so the unlock outlasts
		// the scene change.
		Assert.True (Obj ("btn2").GetComponent<Button> ().interactable);
	}

	[Fact]
	public void TheFailedDialogShowsWhenTheTimeRunsOut () {
		Program.Start ("Level 1");
		Play ("wait 130.5");
		// With 49.5 s left the label shows "00:49".
		Assert.Equal ("00:49", Text ("countDownTime"));
		Assert.False (Obj ("failedDialog").activeSelf);
		Play ("wait 50");
		Assert.Equal ("", Text ("countDownTime"));
		Assert.True (Obj ("failedDialog").activeSelf);
		Play ("click btnFailedBack");
		Assert.Equal ("LevelSelection", Scene);
	}

	[Fact]
	public void HornWiperAndReplayWork () {
		Program.Start ("Level 1");
		Play ("click btnHorn", "click btnWiper");
		Assert.True (Obj ("horn").GetComponent<AudioSource> ().isPlaying);
		Assert.True (Obj ("anim1").GetComponent<Animation> ().isPlaying && Obj ("anim2").GetComponent<Animation> ().isPlaying);
		Play ("click btnWiper");
		// A second wiper press stops both animations.
		Assert.False (Obj ("anim1").GetComponent<Animation> ().isPlaying || Obj ("anim2").GetComponent<Animation> ().isPlaying);

		StopAtNextStation ();
		StopAtNextStation ();
		Play ("wait 180", "click btnFailedReplay");
		// Replay after a timeout resets the station target count to zero.
		Assert.Equal ("剩余车站:0/5", Text ("txtTargetCoveredStations"));
		StopAtNextStation ();
		StopAtNextStation ();
		// After replay the stop count starts again from zero, so two stops again count as one.
		Assert.Equal ("1", Text ("txtCoveredStations"));
	}
}
