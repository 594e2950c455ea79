using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh install: no saved progress, the game's shared state at rest.</summary>
public abstract class GameTest {

	protected GameTest () {
		PlayerPrefs.DeleteAll ();
		GlobalVariables.reset ();
	}

	protected static void Play (params string[] commands) {
		foreach (string command in commands) Program.Run (command);
	}

	protected static string Scene => UnityEngine.SceneManagement.SceneManager.scenes[Application.loadedLevel];
	protected static GameObject Obj (string name) => Program.Find (name);
	protected static string Text (string name) => Obj (name).GetComponent<Text> ().text;
	protected static int Ads => Platform.calls.Count (c => c == "com.unity3d.player.UnityPlayer.currentActivity.openInsert(0)");
}
