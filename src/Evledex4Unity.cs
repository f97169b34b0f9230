/*
 * Forwards ad, pay, page and dialog requests from the game to static methods of Android Java
 * classes, behind a singleton created on first use. The first read of Instance runs Init. Init
 * resolves the Java classes and the current activity, initializes the ad and pay sides, and
 * creates the AdVedioCallBack and PayCallback game objects whose names it registers with the Java
 * classes. Most other methods log and call one static Java method, passing the activity where the
 * Java side takes it. The video icon methods also keep local state that CheckInVideoIconArea reads
 * before asking Java for a hit test.
 */
using System;
using UnityEngine;


public class Evledex4Unity
{
    /// <summary>
    /// Stays null until Instance is first read, so Init runs only on that first creation.
    /// </summary>
    private static Evledex4Unity mInstance;
    private  AndroidJavaClass mAndroidAdClass;
    private  AndroidJavaClass mAndroidPayClass;
    private  AndroidJavaClass mAndroidPageClass;

    /// <summary>
    /// Read once from the static currentActivity field of UnityPlayer and passed to most ad calls.
    /// </summary>
    private  AndroidJavaObject mActivity;
    private  AndroidJavaObject mWindow;

    private readonly String AndroidAdClassName = "com.ixlenex.AcadeAnkle";
    private readonly String UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly String AndroidPayClassName = "buycoms.quavevel.BuyAnkleAcademic";
    private readonly String AndroidPageClassName = "com.page.biz.GameApi";

    /// <summary>
    /// While true, ShowVideoAd only logs and returns; the constructor starts it false.
    /// </summary>
    internal bool isDebug;
    /// <summary>
    /// Holds the payStr of the last two-argument Pay call.
    /// </summary>
    internal String debugPayStr;
    /// <summary>
    /// Set by ShowVideoIcon and cleared by HiddenVideoIcon; while false, CheckInVideoIconArea
    /// returns false without the Java hit test.
    /// </summary>
    private bool isShowVideoIcon;
    public string curIconName;

    public static Evledex4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Init runs right after construction, so the first caller bears the Java lookups
                // and the creation of both callback game objects.
                mInstance = new Evledex4Unity();
                mInstance.Init();
            }

            return mInstance;
        }

    }

    public Evledex4Unity()
    {
        isDebug = false;
        debugPayStr = "";
        isShowVideoIcon = false;
        curIconName = "";
    }

    /// <summary>
    /// Each lookup is skipped when its field is already set, but the two callback game objects are
    /// created on every call; Instance calls it only once.
    /// </summary>
    void Init()
    {
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if (mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        if (mAndroidPageClass == null)
            mAndroidPageClass = new AndroidJavaClass(AndroidPageClassName);

        if (mActivity == null)
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

        // Ad init and pay onCreate both need the activity, so they are skipped if it could not be
        // read.
        if (mAndroidAdClass != null && mActivity != null)
            mAndroidAdClass.CallStatic("init", mActivity);
        if (mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate", mActivity);

        if (mWindow == null && mActivity != null)
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");

        GameObject callBackObj = new GameObject();
        callBackObj.name = "AdVedioCallBack";
        // The object name is sent to the Java ad class before the component is attached; the
        // registered name and the object name must stay equal.
        SetHandleName(callBackObj.name);
        callBackObj.AddComponent<AdVedioCallBack>();

        GameObject AdPayCallbackObj = new GameObject();
        AdPayCallbackObj.name = "PayCallback";
        // Unlike SetHandleName, the pay class is given only the name, not the activity.
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("setHandleName", AdPayCallbackObj.name);

        AdPayCallbackObj.AddComponent<AdPayCallback>();
    }


    void SetHandleName(String name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    #region FullScreenAd


    /// <summary>
    /// Shows the banner.
    /// </summary>
    /// <param name="position">Position.</param> 
    public void ShowBanner(string position)
    {
        Debug.Log("ShowBanner:" + position);
        mAndroidAdClass.CallStatic("showBanner", mActivity, position);
    }

    public void CloseBanner()
    {
        Debug.Log("+++ Close banner For init");
        mAndroidAdClass.CallStatic("closeBannerAd", mActivity);
    }

    public void FbShare()
    {
        Debug.Log("+++ Share To Fb");
        mAndroidAdClass.CallStatic("shareFb", mActivity);
    }

    public void SetAdFree()
    {
        Debug.Log("+++ Ads is free now");
        // Stored in PlayerPrefs, so the flag persists across sessions until the key is changed.
        PlayerPrefs.SetInt("IS_ADS_FREE", 1);
    }

    /// <summary>
    /// Launch a Ad sceen.
    /// </summary>
    public void AndroidFullAd(string type)
    {
        // A stored "IS_ADS_FREE" of 1, written by SetAdFree, suppresses every full-screen ad,
        // including the timed ones started from AdVedioCallBack.
        if (PlayerPrefs.GetInt("IS_ADS_FREE", 0) == 1)
        {
            Debug.Log("+++ FullAd: " + type + " is Free");
            return;
        }
        Debug.Log("+++ ShowFullScreenAd: " + type);
        mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }

    /// <summary>
    /// Launch a Ad sceen.
    /// </summary>
    public void ShowFullScreenAd(string type)
    {
        // Delegates to AndroidFullAd, so the ads-free flag applies here too.
        AndroidFullAd(type);
    }
    #endregion

    #region VedioAd

    /// <summary>
    /// Launch a video ad againt a type value 
    /// </summary>
    public void ShowVideoAd(string type)
    {
        if (isDebug)
        {
            Debug.Log("+++ [Debug]ShowVideoAd");
            return;
        }

        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    #endregion

    #region ExitGame

    /// <summary>
    /// Exits the game.
    /// </summary>
    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    #endregion

    #region Pay Service
    /// <summary>
    /// Does nothing when the pay class could not be resolved; no result comes back from this call
    /// itself.
    /// </summary>
    public void Pay(int payid)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    public void Pay(int payid, String payStr)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            debugPayStr = payStr;
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }
    #endregion

    #region Android Dialog

    public void ShowToast(string s)
    {

        Debug.Log("+++Show Tosat：" + s);
        mAndroidAdClass.CallStatic("toast", s);
    }

    /// <summary>
    /// Example: a local clock one day past the epoch start gives 864000000000 ticks, divided by
    /// 10000000 ticks per second, 86400; integer division drops fractions of a second.
    /// </summary>
    public long getFakeServerTime()
    {

        // This gives seconds since 1970-01-01 using local time, not UTC. It is read from the device
        // clock, not from a server.
        return (DateTime.Now - new DateTime(1970, 1, 1)).Ticks / TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// Despite its name this calls the Java alert dialog method; ShowToast is the one that calls
    /// the Java toast.
    /// </summary>
    public void Toast(String msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void ShowVideoRewardDlg(int gold)
    {
        // With gold 50, the dialog text ends in "Gold: 50".
        Toast(String.Format("Congratulations! Get a double rewards, Gold: {0}", gold));
    }

    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // Records the icon as shown together with its name; HiddenVideoIcon resets both.
        isShowVideoIcon = true;
        curIconName = imgName;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    public void ShowLargeIcon(string imageName, string position, int x, int y, int w, int h)
    {
        Debug.Log("showLargeIcon +++" + imageName);
        mAndroidAdClass.CallStatic("showLargeIcon", imageName, position, x, y, w, h);
    }

    public void HiddenVideoIcon()
    {
        isShowVideoIcon = false;
        curIconName = "";
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }



    public void ShowVideoIcon()
    {
        // Default placement values, passed unchanged to the Java side.
        ShowVideoIcon("coin_button", "27", 50, 100, 255, 98, false);
    }


    /// <summary>
    /// Only the first touch counts, and only in the frame its phase is Began, so a held finger
    /// yields true at most once. AdVedioCallBack calls this from its Update every frame.
    /// </summary>
    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon)
            return false;
        if (Input.touchCount > 0)
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                // Coordinates are Unity screen pixels; the Java class decides whether they fall on
                // the icon.
                bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
                Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);

                return flag;
            }
        return false;
    }

    #endregion

    #region Unity

    public void Remove()
    {
        if (mAndroidPageClass != null)
        {
            mAndroidPageClass.CallStatic("removePage");
        }
    }

    public void loadMenu()
    {
        if (mAndroidAdClass != null)
        {
            mAndroidAdClass.CallStatic("sendGameMenuCallBack");
        }
    }
    public string dealText(string stringIn)
    {
        Debug.Log("+++ StringIn== " + stringIn + " ---StringOut== " + stringIn);
        // Returns the input unchanged; the log shows it as both in and out.
        return stringIn;
    }

    /// <summary>
    /// Besides logging every name, this deactivates any object named "Title Normal".
    /// GetComponentsInChildren includes go itself and skips inactive children by default.
    /// </summary>
    public void LogGOsChildsName(GameObject go)
    {
        string s = "+++ GameObject " + go.name + " has childs as follow: ";

        foreach (Transform item in go.GetComponentsInChildren<Transform>())
        {

            s += "\n" + item.name;

            if (item.gameObject.name == "Title Normal")
            {
                item.gameObject.SetActive(false);
            }
        }
        Debug.Log(s);
    }

    /// <summary>
    /// Each object whose name equals any entry in names is deactivated, go itself included; an
    /// empty names array only logs the names.
    /// </summary>
    public void HideChildeByName(GameObject go, String[] names)
    {
        string s = "+++ GameObject " + go.name + " has childs as follow: ";

        foreach (Transform item in go.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < names.Length; i++)
                if (names[i] == item.name)
                {
                    item.gameObject.SetActive(false);
                    Debug.Log("+++ child [" + item.name + "] has been deactivated");

                }
            s += "\n" + item.name;
        }
        Debug.Log(s);
    }


    public void plusLog(System.Object obj)
    {
        Debug.Log("+++ " + obj);
    }

    #endregion
}
