/*
 * Stores this component in a static field when Start runs, then passes an integer to the current
 * Android activity's Java method openInsert through the UnityPlayer class.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour {

    public static AdManager admanager_obj;

    void Start()
    {
        AdManager.admanager_obj = this;
    }

    public void openInsertAd(int num) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null) {
          
            jo.Call("openInsert",num);
        }


    }

    public void openNativeAd() {
    }
}
