/*
 * Drives both menu scenes with typed commands, the way a player would. The main menu test covers
 * the store link, going on to level selection and the exit call. The level selection test covers
 * which cleared levels unlock, the stored choice and going back with Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void MainMenuButtonsPlayOpenTheStoreAndExit () {
		Program.Start ("MainMenu");
		Play ("click btnMore");
		// Start clears the platform record, so the store link is the only call so far.
		Assert.Equal (new[] { "OpenURL https://play.google.com" }, Platform.calls);
		Assert.True (Program.Run ("click btnPlay"));
		Assert.Equal ("LevelSelection", Scene);

		Program.Start ("MainMenu");
		// Run returns false once the exit call has been recorded.
		Assert.False (Program.Run ("click btnExit"));
		Assert.Contains ("com.unity.www.MainActivity.exit()", Platform.calls);
	}

	[Fact]
	public void LevelSelectionUnlocksClearedLevelsAndStartsTheChosenOne () {
		PlayerPrefs.SetInt ("level1Cleared", 1);
		PlayerPrefs.SetInt ("level3Cleared", 1);
		Program.Start ("LevelSelection");
		Button[] buttons = Obj ("LevelSelection").GetComponent<LevelSelectionScript> ().buttons;
		Assert.Equal (new[] { true, true, false, true, false, false, false, false, false }, System.Array.ConvertAll (buttons, b => b.interactable));
		Assert.Equal ("unlockLevel", buttons[3].image.sprite.name);
		Assert.Equal ("lockLevel", buttons[2].image.sprite.name);
		// Entering level selection records one ad.
		Assert.Equal (1, Ads);

		Play ("click btn3");
		// btn3 is not interactable, so its click is dropped and the scene stays.
		Assert.Equal ("LevelSelection", Scene);
		Play ("click btn4");
		Assert.Equal (4, PlayerPrefs.GetInt ("level"));
		Assert.Equal ("Level 4", Scene);

		Program.Start ("LevelSelection");
		Play ("key Escape");
		Assert.Equal ("MainMenu", Scene);
	}
}
