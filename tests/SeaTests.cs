/*
 * Each test loads the "Sea" scene with Program.Start and then alternates scripted Play steps with
 * assertions, so every check sees the state after the simulated presses and waits. The tests cover
 * steering, pitching, the particles that follow the buttons, objects spawned around the car, the
 * pause menu and sound, crashing into a stone, the water splash and the countdown. Car and Facing
 * are looked up again on each read, so they keep working after a scene reload.
 */
using System;
using UnityEngine;
using Xunit;

public class SeaTests : GameTest {

	static Transform Car => Obj ("Player").transform;
	static Vector3 Facing => Car.localRotation * Vector3.forward;

	[Fact]
	public void HeldButtonsSteerTheCar () {
		Program.Start ("Sea");
		Play ("down btnForward", "wait 1");
		Assert.True (Obj ("farwardParticle").activeSelf);
		Assert.Equal (10, Car.position.z, 1);
		// An identity rotation has w = 1, so |w| < 0.99 means the tire has turned more than
		// 2·acos(0.99) ≈ 16 degrees.
		Assert.True (Math.Abs (Obj ("tire1").transform.localRotation.w) < 0.99);
		Play ("up btnForward", "down btnBack", "wait 1");
		Assert.False (Obj ("farwardParticle").activeSelf);
		// One second of reverse brings z back to about 0, so the reverse speed matches the forward
		// speed of about 10 per second.
		Assert.Equal (0, Car.position.z, 1);
		Play ("up btnBack", "down btnRight", "wait 1");
		// One second of right turn gives a heading of 21 degrees, sin ≈ 0.358, checked to two
		// decimals; one second of left turn then brings it back 20 degrees, to 1 degree.
		Assert.Equal (Math.Sin (21 * Math.PI / 180), Facing.x, 2);
		Play ("up btnRight", "down btnLeft", "wait 1");
		Assert.Equal (Math.Sin (1 * Math.PI / 180), Facing.x, 2);

		Play ("up btnLeft", "down btnUp", "wait 5");
		Assert.True (Obj ("upParticle").activeSelf);
		Assert.Equal (0.5, Facing.y, 1);
		// Five seconds of climbing gives a pitch whose forward y is 0.5, about 30 degrees, and a
		// height of exactly 47.
		Assert.Equal (47, Car.position.y);
		Play ("up btnUp", "wait 1");
		Assert.Equal (0, Facing.y, 1);
		Play ("down btnDown", "wait 12");
		Assert.Equal (-0.5, Facing.y, 1);
		Assert.Equal (-0.4f, Car.position.y);
	}

	[Fact]
	public void FishStonesAndSceneryAppearWhereTheCarIsGoing () {
		Program.Start ("Sea");
		Play ("wait 1.9");
		// Fish show up between 1.9 s and 2.1 s after the start.
		Assert.DoesNotContain (Engine.objects, o => o.name.StartsWith ("fish") && o.activeSelf);
		Play ("wait 0.2");
		Assert.Contains (Engine.objects, o => o.name.StartsWith ("fish") && o.activeSelf);
		Play ("wait 6");
		// Unity's Instantiate adds "(Clone)" to names, so this checks that everything spawned
		// early is gone again by 8.1 s.
		Assert.DoesNotContain (Engine.objects, o => o.name.EndsWith ("(Clone)"));

		Play ("down btnForward", "wait 2");
		Assert.Equal (100, Assert.Single (Engine.objects, o => o.name.EndsWith ("(Clone)")).transform.position.z);
		Play ("up btnForward", "down btnBack", "wait 10");
		// Vector3.ToString rounds to one decimal, which makes the comparison tolerant of small
		// float error.
		Assert.Equal (new Vector3 (0, 0, -100).ToString (), Obj ("Stone(Clone)").transform.position.ToString ());
		Assert.Equal (4, Engine.objects.FindAll (o => o.name.EndsWith ("(Clone)")).Count);
	}

	[Fact]
	public void PauseResumeSoundReplayAndHome () {
		Program.Start ("Sea");
		Assert.Equal (0, AudioListener.volume);
		Play ("click btnPause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Obj ("pauseDialog").activeSelf);
		Assert.False (Obj ("gameGUI").activeSelf);
		Assert.Equal (1, Ads);
		Play ("click btnResume");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Obj ("gameGUI").activeSelf);
		// Sound starts muted, and resuming keeps the volume at 0 until the player turns sound on.
		Assert.Equal (0, AudioListener.volume);

		Play ("click btnSound");
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.Equal ("soundOn", Obj ("soundImage").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		Assert.Equal (1, AudioListener.volume);
		Play ("click btnPause", "click btnResume");
		Assert.Equal (1, AudioListener.volume);

		Play ("down btnForward", "click btnPause", "click btnReplay");
		Assert.Equal ("Level 1", Scene);
		// Replay is pressed while forward is held, and the flag must still end up cleared.
		Assert.False (GlobalVariables.farwad);
		Program.Start ("Sea");
		Play ("click btnPause", "click btnHome");
		Assert.Equal ("MainMenu", Scene);
		// Home must restore the time scale that the pause set to 0.
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void DrivingIntoAStoneFailsTheLevel () {
		Program.Start ("Sea");
		Play ("down btnDown", "wait 2", "up btnDown", "down btnForward", "wait 8");
		// This polls in 0.02 s steps for up to 5 s until the crash shows the failed dialog.
		for (int i = 0; i < 250 && !Obj ("failedDialog").activeSelf; i++) Play ("wait 0.02");
		Assert.True (Obj ("failedDialog").activeSelf);
		Assert.False (Obj ("gameGUI").activeSelf);
		Assert.False (GlobalVariables.farwad);
		float z = Car.position.z;
		Play ("wait 0.4");
		Assert.Equal (z, Car.position.z);
		// After the crash the car stays still, and time keeps running for at least 0.4 s. It stops
		// before 0.6 s.
		Assert.Equal (1, Time.timeScale);
		Play ("wait 0.2");
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void TheCarSplashesIntoTheWater () {
		Program.Start ("Sea");
		Play ("down btnDown");
		Vector3 before = Car.position;
		// This polls for up to 2 s, keeping the car position from the step before the splash
		// spawns; the splash is placed at that x + 3 and z + 2, and always at y 5.
		for (int i = 0; i < 100 && Obj ("splashParticle(Clone)") == null; i++) {
			before = Car.position;
			Play ("wait 0.02");
		}
		Assert.True (Obj ("water").GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (new Vector3 (3 + before.x, 5, 2 + before.z).ToString (), Obj ("splashParticle(Clone)").transform.position.ToString ());
		Play ("wait 2.9");
		Assert.NotNull (Obj ("splashParticle(Clone)"));
		Play ("wait 0.2");
		// The splash is removed between 2.9 and 3.1 s after it appears.
		Assert.Null (Obj ("splashParticle(Clone)"));
	}

	[Fact]
	public void TheCountDownFailsOnceWithOneAd () {
		Program.Start ("Sea");
		Play ("wait 0.5");
		Assert.Equal ("2:59", Text ("countDownTime"));
		Play ("wait 131");
		// With 179.5 s left the label shows "2:59". With 48.5 s left it switches to the
		// zero-padded "00:48", so partial seconds are cut off.
		Assert.Equal ("00:48", Text ("countDownTime"));
		Play ("wait 50");
		Assert.Equal ("", Text ("countDownTime"));
		Assert.True (Obj ("failedDialog").activeSelf);
		Play ("wait 1");
		// The ad count stays at 1 one second after the failure.
		Assert.Equal (1, Ads);
	}
}
