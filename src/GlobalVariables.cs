using UnityEngine;

/// <summary>
/// The game's shared state: the held-button flags that GameController reads, the failure flag, and
/// the counts that the station planks add to.
/// </summary>
public class GlobalVariables : MonoBehaviour {

	public static bool farwad, back, left, right, up, down;
	public static bool levelFailed;
	public static int coveredStation, earnedCoins;

	public static void reset () {
		farwad = back = left = right = up = down = false;
		levelFailed = false;
		coveredStation = 0;
		earnedCoins = 0;
	}
}
