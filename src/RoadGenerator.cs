using UnityEngine;

/// <summary>
/// Lays the track ahead of the train in blocks: a block that the train has left more than one block
/// length behind is laid again at the far end, the way the train runs (-z).
/// </summary>
public class RoadGenerator : MonoBehaviour {

	public static int roadBlockCount;
	public GameObject[] roadBlocks;
	public float blockLength;
	GameObject player;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Main Player");
		roadBlockCount = roadBlocks.Length;
	}

	void Update () {
		foreach (GameObject block in roadBlocks) {
			if (block.transform.position.z - player.transform.position.z > blockLength) {
				block.transform.position += Vector3.back * blockLength * roadBlocks.Length;
				roadBlockCount++;
			}
		}
	}
}
