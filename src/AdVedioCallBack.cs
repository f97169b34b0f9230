using System;
using System.Collections;
using UnityEngine;

/// <summary>
///Class of AdVedioCallBack 
///
/// AdVedioCallBack is for android callback .
/// 
/// When android transfer messge to untiy , untiy will call class handleResult to deal with
/// </summary>
public partial class AdVedioCallBack : MonoBehaviour
{
    private static AdVedioCallBack mInstance;
    private Action callback;
    public float normalDelay = 2f;
    public float overDelay = 3f;
    private float timeAtPauseStart;
    private bool isPause;
    private static int watchAdNum;
    private static int targetNum;

    public static AdVedioCallBack Instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void handleResult(String result)  // 1,0(Complete or not)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!String.IsNullOrEmpty(result))  //if result is not NULL
            if (int.Parse(result) == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    // The reward fires at most once per SetCallback.
                    callback = null;
                }

            }
    }

    public void SetCallback(Action action)
    {
        callback = action;

    }

    IEnumerator delayNomal(String index)
    {
        Debug.Log("+++ Ready To Show Nomal Delay");
        yield return new WaitForSeconds(normalDelay);//延时之间
        Evledex4Unity.Instance.AndroidFullAd(index);
    }

    IEnumerator delayOver()
    {
        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(overDelay);//延时之间
        Evledex4Unity.Instance.AndroidFullAd("12");
    }

    public void showDelayFull(String index)
    {
        // Starting the coroutine by name means the method names must stay exactly "delayNomal" and
        // "delayOver".
        StartCoroutine("delayNomal", index); //方法名称用“”.
    }
    public void showDelayOver()
    {
        StartCoroutine("delayOver");//方法名称用“”.
    }



    #region VerifyingForceRewardedVedioPlayingCompleted

    /// <summary>
    /// Starts the pause timer.
    /// </summary>
    public void stratPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Started!");
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    /// <summary>
    /// Stops the pause timer.
    /// </summary>
    public void stopPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }
    #endregion

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        #region PlayingTimer

        // After more than 5 real-time seconds without a touch, a full ad of type "11" is shown
        // once. Real time is used, so it still counts while timeScale is 0.
        if (isPause && (Time.realtimeSinceStartup - timeAtPauseStart > 5f))
        {
            isPause = false;
            Evledex4Unity.Instance.AndroidFullAd("11");
        }
        // Any touch while paused restarts the 5-second wait.
        if (isPause && Input.touchCount > 0)
        {
            Debug.Log("+++ PauseAd Timer Restarted!");
            timeAtPauseStart = Time.realtimeSinceStartup;
        }

        #endregion

        #region PlayingVideo
        // This is polled every frame: tapping the icon shows video type "26" and sets TargetNum to
        // 50.
        if (Evledex4Unity.Instance.CheckInVideoIconArea())
        {
            Evledex4Unity.Instance.ShowVideoAd("26");
            TargetNum = 50;
        }
        #endregion
    }

    #region RewordCenter

    public void extraVideoCallback()
    {
    }

    /// <summary>
    /// Gets or sets the watch ad number.
    /// </summary>
    /// <value>The watch ad number.</value>
    public static int WatchAdNum // 观看视频数
    {
        get
        {
            // The getter always re-reads PlayerPrefs, so the stored value wins over the static
            // field.
            watchAdNum = PlayerPrefs.GetInt("watchAdNum", 0);
            return watchAdNum;
        }
        set
        {
            watchAdNum = value;
            PlayerPrefs.SetInt("watchAdNum", watchAdNum);
        }
    }

    /// <summary>
    /// Gets or sets the target number.
    /// </summary>
    /// <value>The target number.</value>
    public static int TargetNum
    {
        get //到了多少个目标时 刷新按键中的图片
        {
            targetNum = PlayerPrefs.GetInt("targetNum", 0);
            return targetNum;
        }
        set
        {
            targetNum = value;
            // Setting the value persists it to PlayerPrefs immediately; reading it before anything
            // was set returns 0.
            PlayerPrefs.SetInt("targetNum", targetNum);
        }
    }
    #endregion
}
