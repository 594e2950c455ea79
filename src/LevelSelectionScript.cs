/*
 * Builds the level selection menu. Start locks or unlocks buttons 1 to 8 from PlayerPrefs flags
 * and then calls AdManager.openInsertAd. A button click is matched by its GameObject name, which
 * stores the chosen level under the "level" key and loads the "Loading" scene. Escape returns to
 * "MainMenu".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

    public GameObject controlPanel;
    public GameObject levelPanel;

    public Sprite lockLevel;
    public Sprite unlockLevel;

    public Button[] buttons;
	// Use this for initialization
	void Start ()
    {
        // Each buttons[i] for i from 1 to 8 depends on the flag "level{i}Cleared"; for example,
        // level3Cleared equal to 1 unlocks buttons[3]. buttons[0] is never touched, the array
        // needs at least 9 entries, and missing keys read as 0, which means locked.
        if(PlayerPrefs.GetInt("level1Cleared") == 1)
        {
            buttons[1].image.sprite = unlockLevel;
            buttons[1].interactable = true;
        }
        else
        {
            buttons[1].image.sprite = lockLevel;
            buttons[1].interactable = false;
        }

        if (PlayerPrefs.GetInt("level2Cleared") == 1)
        {
            buttons[2].image.sprite = unlockLevel;
            buttons[2].interactable = true;
        }
        else
        {
            buttons[2].image.sprite = lockLevel;
            buttons[2].interactable = false;
        }

        if (PlayerPrefs.GetInt("level3Cleared") == 1)
        {
            buttons[3].image.sprite = unlockLevel;
            buttons[3].interactable = true;
        }
        else
        {
            buttons[3].image.sprite = lockLevel;
            buttons[3].interactable = false;
        }

        if (PlayerPrefs.GetInt("level4Cleared") == 1)
        {
            buttons[4].image.sprite = unlockLevel;
            buttons[4].interactable = true;
        }
        else
        {
            buttons[4].image.sprite = lockLevel;
            buttons[4].interactable = false;
        }

        if (PlayerPrefs.GetInt("level5Cleared") == 1)
        {
            buttons[5].image.sprite = unlockLevel;
            buttons[5].interactable = true;
        }
        else
        {
            buttons[5].image.sprite = lockLevel;
            buttons[5].interactable = false;
        }

        if (PlayerPrefs.GetInt("level6Cleared") == 1)
        {
            buttons[6].image.sprite = unlockLevel;
            buttons[6].interactable = true;
        }
        else
        {
            buttons[6].image.sprite = lockLevel;
            buttons[6].interactable = false;
        }

        if (PlayerPrefs.GetInt("level7Cleared") == 1)
        {
            buttons[7].image.sprite = unlockLevel;
            buttons[7].interactable = true;
        }
        else
        {
            buttons[7].image.sprite = lockLevel;
            buttons[7].interactable = false;
        }

        if (PlayerPrefs.GetInt("level8Cleared") == 1)
        {
            buttons[8].image.sprite = unlockLevel;
            buttons[8].interactable = true;
        }
        else
        {
            buttons[8].image.sprite = lockLevel;
            buttons[8].interactable = false;
        }

        Debug.Log("插屏 关卡");
        // Depends on AdManager.admanager_obj having been set by its own Start before this runs.
        AdManager.admanager_obj.openInsertAd(0);
    }
	
    public void LevelButtonClicked()
    {
        // Relies on the clicked button being the EventSystem's selected object. Names must match
        // btn1 to btn9 exactly, and any other name does nothing. btn9 is handled here even though
        // Start only sets buttons up to index 8.
        string clickedButton = EventSystem.current.currentSelectedGameObject.name;
        if(clickedButton == "btn1")
        {
            SelectedLevel(1);
        }

        else if (clickedButton == "btn2")
        {
            SelectedLevel(2);
        }

        else if (clickedButton == "btn3")
        {
            SelectedLevel(3);
        }

        else if (clickedButton == "btn4")
        {
            SelectedLevel(4);
        }

        else if (clickedButton == "btn5")
        {
            SelectedLevel(5);
        }

        else if (clickedButton == "btn6")
        {
            SelectedLevel(6);
        }

        else if (clickedButton == "btn7")
        {
            SelectedLevel(7);
        }

        else if (clickedButton == "btn8")
        {
            SelectedLevel(8);
        }

        else if (clickedButton == "btn9")
        {
            SelectedLevel(9);
        }
    }

    private void SelectedLevel(int level)
    {
        // The level number is written and flushed with Save in this same call, after the scene
        // load is requested.
        Application.LoadLevel("Loading");
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.Save();
    }

    // Update is called once per frame
    void Update () {

        // In Unity, KeyCode.Escape also fires for the Android back key.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenu");
        }
	}
}
