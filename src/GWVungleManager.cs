using System;
using UnityEngine;
using System.Collections.Generic;

public class GWVungleManager : MonoBehaviour
{
    private string iOSAppID         = "YOUR_VUNGLE_IOS_APP_ID";
    private string androidAppID     = "YOUR_VUNGLE_ANDROID_APP_ID";
    
    GameAdsManager.AdsCallBack lastCall;
    private Dictionary<string, bool> placements = new Dictionary<string, bool>() 
    {
        { "MAIN_GOLD_AOS-3972000", false },
        { "QUEST_GOLD_AOS-8057138", false },
        { "MAILBOX_GOLD_AOS-4664077", false },
    };

    List<string> placementIdList;

    private bool adInited = false;

    void Awake()
    {
        Init();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    private void Init()
    {
        placementIdList = new List<string>(placements.Keys);

        onInitSdk();

        Vungle.loadAd(placementIdList[(int)Constants.VungleType.Play]);// 로드 해놓고
        Vungle.loadAd(placementIdList[(int)Constants.VungleType.Play2]);
    }

    private void onInitSdk()
    {
        DebugLog("Initializing the Vungle SDK");
        string[] placementIds = new string[placements.Keys.Count];
        placements.Keys.CopyTo(placementIds, 0);

        #if UNITY_IOS
                string appID = iOSAppID;
        #elif UNITY_ANDROID
                string appID = androidAppID;
        #else
                string appID = androidAppID;
        #endif


                Vungle.init(appID, placementIds);
        initializeEventHandlers();
    }

    // 광고 상태
    public bool haveAds(string key)
    {
        // 사용가능 하면 true
        if (placements[key])
        {
            return true;
        }
        else
        {
            Vungle.loadAd(key); // 사용 가능한 광고 있는지 검사
            return false;
        }
    }

    // 광고 재생
    public bool onPlayPlacement(int type)
    {
        if(!CheckAds(type))
        {
            return false;
        }

        if (Vungle.isAdvertAvailable(placementIdList[type])) // 광고 존재 하면? true
        {
            Vungle.playAd(placementIdList[type]);
            return true;
        }
        else
        {
            Vungle.loadAd(placementIdList[type]);  // 없으면 받아 오기 
            return false;
        }
    }

    public bool CheckAds(int type)
    {
        if (!haveAds(placementIdList[type]))
            return false;

        return Vungle.isAdvertAvailable(placementIdList[type]); // 광고 존재 하면? true
    }

    private void initializeEventHandlers()
    {
        Vungle.onAdStartedEvent += (placementID) =>
        {
            DebugLog("Ad " + placementID + " is starting!  Pause your game  animation or sound here.");
        };

        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            DebugLog("Ad finished - placementID " + placementID + ", was call to action clicked:" + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);
            if (lastCall != null)
            {
                if(args.IsCompletedView)
                    lastCall(true, "succ");
                else
                    lastCall(false, "skip");
            }
        };

        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            DebugLog("Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);
            placements[placementID] = adPlayable;
        };

        Vungle.onLogEvent += (log) =>
        {
            DebugLog("Log: " + log);
        };

        Vungle.onInitializeEvent += () =>
        {
            adInited = true;
            DebugLog("SDK initialized");

            Vungle.loadAd(placementIdList[(int)Constants.VungleType.Play]); // 로드 해놓고
            Vungle.loadAd(placementIdList[(int)Constants.VungleType.Play2]);
        };
    }

    private void DebugLog(string message)
    {
        UnityEngine.Debug.Log("VungleUnitySample " + System.DateTime.Today + ": " + message);
    }

    public void SetCallBack(GameAdsManager.AdsCallBack call)
    {
        lastCall = call;
    }
}
