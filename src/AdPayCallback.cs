/*
 * Pay results arrive as comma-separated strings on a single instance that survives scene loads.
 * When the first field is "1", the third field goes to the callback registered with SetCallback.
 */
using System;
using UnityEngine;

/// <summary> 
/// The callback of Android pay 
/// 
/// In game , android callbacks will be transfferd to this class
/// 
/// </summary> 
public partial class AdPayCallback : MonoBehaviour
{
    private static AdPayCallback mInstance;
    private Action<String> callback;

    // Use this for initialization
    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public static AdPayCallback Instance
    {

        get
        {
            return mInstance;
        }
    }

    public void handleResult(String result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!String.IsNullOrEmpty(result))
        {
            // format 0,payid,examid
            String[] rs = result.Split(',');
            if (rs[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + rs[1]);
                Debug.Log("+++AdPayCallback payStr : " + rs[2]);


                if (callback != null)
                {
                    callback(rs[2]);
                    // Clearing the callback after the call makes it one-shot: a later or repeated
                    // result reaches no one until SetCallback is called again.
                    callback = null;
                }
            }
        }

    }
    public void SetCallback(Action<String> action)
    {
        callback = action;

    }
}
