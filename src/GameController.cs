/*
 * Runs a driving scene in which on-screen button handlers set shared direction flags in
 * GlobalVariables, and Update reads those flags every frame to move, turn and tilt the car object.
 * Start schedules repeating spawns of stones, fish and scenery. Each stone or scenery piece spawns
 * at one of two stonePoints, depending on whether forward or back is held. Sound on or off is kept
 * in the "sound" PlayerPrefs key (1 means on) and applied through AudioListener.volume. When
 * GlobalVariables.levelFailed is set, Update shows the failure dialog and freezes time shortly
 * after. The pause, resume, replay and home handlers switch Time.timeScale, dialogs and the audio
 * clip.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameController : MonoBehaviour {
    public GameObject car;
    public GameObject player;//角色

    public GameObject farwardParticle;//方向指示灯
    public GameObject upParticle;
    public GameObject downParticle;
    public GameObject rigthParticle;
    public GameObject leftParticle;

    public GameObject terrainObj; //地图
    public GameObject stoneObj; //石头
    public GameObject fpsObj; //鱼群可穿行的高度参照系
    public GameObject ground;//地形

    public GameObject pauseDialog;//游戏暂停
    public GameObject failedDialog;//游戏失败
    public GameObject compDialog;//游戏成功
    public GameObject gameGUI;

    public AudioClip buttonClick;//按钮声音
    public AudioClip boostLoop;//游戏背景音乐


    /// <summary>
    /// Fetched from this GameObject in Start, so an AudioSource must sit beside this component; the
    /// pause and resume handlers swap its clip.
    /// </summary>
    AudioSource audio;

    public GameObject[] fishes;//游动的鱼
    public GameObject[] seaPrefeb;
    public GameObject[] stonePoints;


    public UnityEngine.UI.Image soundImage;
    public Sprite soundOn;
    public Sprite soundOff;

    private GameObject mStone;
    /// <summary>
    /// Recomputed every frame in Update: true when the car's world y is below -0.7.
    /// </summary>
    bool isBottom = false;
    bool runOnce = false;

    public Transform[] tires;
    int rotationSpeed;
    public Text txtSpeed;

    float moveSpeed = 10f;
    float turnSpeed = 10f;
    /// <summary>
    /// Accumulated yaw in degrees. Turning changes it by 20 degrees per second, so at 60 fps one
    /// frame adds or removes about 0.33.
    /// </summary>
    float rotate = 1f;
    /// <summary>
    /// Pitch in degrees: it goes negative while climbing (to about -30) and positive while diving
    /// (to about 30), and it is eased back toward 0 when neither key is held.
    /// </summary>
    float upRotate = 1f;



    public void Start()
    {
        audio = GetComponent<AudioSource>();

        startSpawning();

        // GetInt returns 0 for a missing key, so a first run starts with sound off.
        if (PlayerPrefs.GetInt("sound").Equals(1))
        {
            soundImage.sprite = soundOn;

            AudioListener.volume = 1;
        }
        else
        {
            soundImage.sprite = soundOff;
            AudioListener.volume = 0;
        }
    }
    
    //创建随机鱼
    void createFish()
    {
        // Random.Range(0, 1000) yields 0 to 999, and the modulo maps it to an index. The five
        // draws can repeat, so one to five fish are switched on per call. A fishes array of length
        // 0 would make the modulo throw.
        fishes[UnityEngine.Random.Range(0, 1000) % fishes.Length].SetActive(true);
        fishes[UnityEngine.Random.Range(0, 1000) % fishes.Length].SetActive(true);
        fishes[UnityEngine.Random.Range(0, 1000) % fishes.Length].SetActive(true);
        fishes[UnityEngine.Random.Range(0, 1000) % fishes.Length].SetActive(true);
        fishes[UnityEngine.Random.Range(0, 1000) % fishes.Length].SetActive(true);
    }



    void startSpawning()
    {

        // Times are in seconds: stones first come at 8 and then every 12, fish at 2 and then every
        // 1, scenery at 5 and then every 5. These invokes follow scaled time, so they stop while
        // timeScale is 0.
        InvokeRepeating("drawStone", 8, 12);
        InvokeRepeating("createFish", 2, 1);
        InvokeRepeating("createSeaView", 5, 5);
    }

    //创建海洋场景
    void createSeaView()
    {
        // Uses the same modulo index pick as createFish, so seaPrefeb must not be empty.
        int num = UnityEngine.Random.Range(0, 1000) % seaPrefeb.Length;
        GameObject prefeb = seaPrefeb[num];
        // Spawns only while forward or back is held, and forward wins if both are held. The height
        // comes from fpsObj, not from the spawn point.
        if (GlobalVariables.farwad)
        {
            Vector3 pos = new Vector3(stonePoints[0].transform.position.x, fpsObj.transform.position.y, stonePoints[0].transform.position.z);
            Instantiate(prefeb, pos, Quaternion.identity);
        }
        else if (GlobalVariables.back)
        {
            Vector3 pos = new Vector3(stonePoints[1].transform.position.x, fpsObj.transform.position.y, stonePoints[1].transform.position.z);
            Instantiate(prefeb, pos, Quaternion.identity);
        }
    }

    //随即创建石头
    void drawStone()
    {
        // Follows the same rule as createSeaView: stonePoints[0] is used for forward,
        // stonePoints[1] for back, and nothing spawns otherwise.
        if (GlobalVariables.farwad)
        {
            Vector3 pos = new Vector3(stonePoints[0].transform.position.x, fpsObj.transform.position.y, stonePoints[0].transform.position.z);
            Instantiate(stoneObj, pos, Quaternion.identity);
        }
        else if (GlobalVariables.back)
        {
            Vector3 pos = new Vector3(stonePoints[1].transform.position.x, fpsObj.transform.position.y, stonePoints[1].transform.position.z);
            Instantiate(stoneObj, pos, Quaternion.identity);
        }
    }



    void Update()
    {
        //方向控制  
        if (GlobalVariables.farwad)//正面
        {
            // Translate works in local space, so the car moves along its current facing, including
            // any pitch.
            car.transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
            for (int i = 0; i < tires.Length; i++)
            {
                // Adds a fixed 100 degrees around z each frame, without scaling by deltaTime.
                tires[i].Rotate(new Vector3(0, 0, 100));
            }
        }

        if (GlobalVariables.back)//背后
        {
            car.transform.Translate(Vector3.back * moveSpeed * Time.deltaTime);
            
        }

        // If left and right are both held, their changes cancel. Turning also sets the pitch to 0
        // in both upRotate and the applied rotation.
        if (GlobalVariables.right)//向右
        {
            rotate += (Time.deltaTime * 20);
            car.transform.localRotation = Quaternion.Euler(new Vector3(0f, rotate, 0));
            upRotate = 0;
        }

        if (GlobalVariables.left)//向左
        {
            rotate -= (Time.deltaTime * 20);
            car.transform.localRotation = Quaternion.Euler(new Vector3(0, rotate, 0));
            upRotate = 0;
        }

        // Pitch drops 30 degrees per second while above -30, and the last step can pass -30
        // slightly. The car climbs 10 units per second until local y reaches 47, then it is
        // snapped to 47.
        if (GlobalVariables.up)//向上
        {
            if (upRotate > -30)
            {
                upRotate -= (Time.deltaTime * 30);
                car.transform.localRotation = Quaternion.Euler(new Vector3(upRotate, rotate, 0));
            }
            if (car.transform.localPosition.y < 47f)
            {
                car.transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
            }
            else
            {
                car.transform.localPosition = new Vector3(car.transform.localPosition.x, 47f, car.transform.localPosition.z);
            }
        }

        if (GlobalVariables.down) { //向下
            Debug.Log(car.transform.localPosition.y);
            // Below -0.4 the car is snapped back to -0.4. Above it, pitch grows 40 degrees per
            // second up to about 30, and the car sinks at half speed (5 units per second) in local
            // space.
            if (car.transform.localPosition.y > -0.4f)
            {
                if (upRotate < 30)
                {
                    upRotate += (Time.deltaTime * 40);
                    car.transform.localRotation = Quaternion.Euler(new Vector3(upRotate, rotate, 0));
                }

                car.transform.Translate(Vector3.down * moveSpeed / 2 * Time.deltaTime);

            }
            else
            {
                car.transform.localPosition = new Vector3(car.transform.localPosition.x, -0.4f, car.transform.localPosition.z);
            }
        }

        // Eases the pitch toward 0 at 40 degrees per second, but only in the direction whose key
        // is not held. For example, diving then releasing down takes 30 down to 0 in about 0.75 s.
        if (upRotate != 0)
        {
            if ((upRotate >= 0 && !GlobalVariables.down))
            {
                upRotate -= (Time.deltaTime * 40);
                car.transform.localRotation = Quaternion.Euler(new Vector3(upRotate, rotate, 0));
            }
            if ((upRotate <= 0 && !GlobalVariables.up))
            {
                upRotate += (Time.deltaTime * 40);
                car.transform.localRotation = Quaternion.Euler(new Vector3(upRotate, rotate, 0));
            }
        }

     
        //是否在最低处的判断
        if (car.transform.position.y >= -0.7)//设置一个误差范围
        {
            //水下
            isBottom = false;
        }
        else
        {
            //水底
            isBottom = true;
        }

        //游戏失败判断
        if (GlobalVariables.levelFailed) {
            // Clearing the flag first, together with the activeSelf check, keeps the failure
            // handling to a single run per failure.
            GlobalVariables.levelFailed = false;
            if(!failedDialog.activeSelf)
            {
                failedDialog.SetActive(true);
                gameGUI.SetActive(false);
                GlobalVariables.reset();
                // Invoke follows scaled time, so it has to be scheduled before timeScale reaches
                // 0; the half-second delay lets the scene keep running briefly behind the dialog.
                Invoke("disableSound", 0.5f);
            }
        }
        
    }

    void disableSound() {
      
        // Sets only the time scale, which halts deltaTime-based motion and pending invokes.
        Time.timeScale = 0f;
    }

    void moveTerrian()
    { 
    }

    /// <summary>
    /// Each pointer-down handler sets its flag and, except for back, shows its indicator; the
    /// matching pointer-up handler clears both. Update reads the flags every frame.
    /// </summary>
    public void farwadBtnScriptDown()
    {

        farwardParticle.SetActive(true);
        GlobalVariables.farwad = true;
    }
    public void farwadBtnScriptUp()
    {
        farwardParticle.SetActive(false);
        GlobalVariables.farwad = false;
    }

    public void backBtnScriptDown()
    {
        GlobalVariables.back = true;
    }
    public void backBtnScriptUp()
    {
        GlobalVariables.back = false;
    }

    public void leftBtnScriptDown()
    {
        leftParticle.SetActive(true);
        GlobalVariables.left = true;
    }
    public void leftBtnScriptUp()
    {
        leftParticle.SetActive(false);
        GlobalVariables.left = false;
    }

    public void rightBtnScriptDown()
    {

        rigthParticle.SetActive(true);
        GlobalVariables.right = true;
    }
    /// <summary>
    /// Pairs with rightBtnScriptDown. The two names are spelled differently, so the UI event
    /// bindings must use each name exactly.
    /// </summary>
    public void rigthBtnScriptUp()
    {
        rigthParticle.SetActive(false);
        GlobalVariables.right = false;
    }

    public void upBtnScriptDown()
    {
        upParticle.SetActive(true);
        GlobalVariables.up = true;
    }
    public void upBtnScriptUp()
    {
        upParticle.SetActive(false);
        GlobalVariables.up = false;
    }

    public void downBtnScriptDown()
    {

        downParticle.SetActive(true);
        GlobalVariables.down = true;
    }
    public void downBtnScriptUp()
    {
        downParticle.SetActive(false);
        GlobalVariables.down = false;
    }



    public void pauseBtnScript()
    {
        audio.clip = buttonClick;
        audio.Play();
        audio.loop = false;

        // Freezing time also stops the spawn invokes until resumeBtnScript sets the scale back to
        // 1.
        Time.timeScale = 0f;
        pauseDialog.SetActive(true);
        gameGUI.SetActive(false);
        AudioListener.volume = 0;
        Debug.Log("插屏 暂停");
        // Depends on AdManager.Start having already stored the instance, otherwise this
        // dereferences null.
        AdManager.admanager_obj.openInsertAd(0);
    }

    public void resumeBtnScript()
    {

        Time.timeScale = 1f;
        pauseDialog.SetActive(false);
        gameGUI.SetActive(true);
        // Volume is restored only when the stored preference is 1, so muted players stay muted.
        if (PlayerPrefs.GetInt("sound").Equals(1))
        {
            AudioListener.volume = 1;
        }
        // Replays the current clip once, then switches to the looping background clip and starts
        // it.
        audio.Play();
        audio.clip = boostLoop;
        audio.loop = true;
        audio.Play();

    }

    public void soundBtnScript()
    {
        // Toggles the stored value between 0 and 1; a missing key reads as 0, so the first press
        // turns sound on.
        if (PlayerPrefs.GetInt("sound").Equals(0))
        {
            soundImage.sprite = soundOn;
            PlayerPrefs.SetInt("sound", 1);
            AudioListener.volume = 1;
        }
        else
        {
            soundImage.sprite = soundOff;
            PlayerPrefs.SetInt("sound", 0);
            AudioListener.volume = 0;
        }
    }

    public void replayBtnScript()
    {


        Time.timeScale = 1f;
        // Loads by build index. The remaining lines of this method still run within this call.
        Application.LoadLevel(2);
        if (PlayerPrefs.GetInt("sound").Equals(1))
        {
            AudioListener.volume = 1;
        }
        audio.clip = buttonClick;
        // GlobalVariables is static, so its state survives the scene load, which is why reset is
        // called here.
        GlobalVariables.reset();
        audio.Play();

    }
    public void homeBtnScript()
    {


        Time.timeScale = 1f;
        // Build index 0. As with replay, the time scale is restored first so that the loaded scene
        // is not frozen.
        Application.LoadLevel(0);
        if (PlayerPrefs.GetInt("sound").Equals(1))
        {
            AudioListener.volume = 1;
        }
        audio.clip = buttonClick;
        audio.Play();
        GlobalVariables.reset();

    }
}
