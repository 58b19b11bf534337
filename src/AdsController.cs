/*
 * Loads a rewarded video through the ad SDK and applies the reward to saved progress in
 * PlayerPrefs. LoadAds builds an AdSlot and requests the video. On load, RewardVideoAdListener
 * stores it in rewardAd and attaches the interaction and download listeners; when the ad closes,
 * the reference is dropped and a new one is requested. A completed video calls OnVideoComplete,
 * where the JumpLevel flag set by callers chooses between topping up ReCount and moving to the
 * next level. Both paths reset Time.timeScale and reload SampleScene, and ShowAds runs the same
 * reward without playing an ad.
 */
using UnityEngine;
using FenvaDex.Union;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdsController : MonoBehaviour
{
    private FenvaDex.Union.AdNative adNative;
    private FenvaDex.Union.RewardVideoAd rewardAd;

    private GameObject adsUi;
    private bool jumpLevel;

    /// <summary>
    /// adsIsOn starts true and nothing in this class changes it, so LoadAds is gated only by
    /// rewardAd.
    /// </summary>
    public bool AdsIsOn { get { return adsIsOn; } }
    private bool adsIsOn = true;

	private void Awake()
	{
        // Kept alive across scene loads because the reward path itself reloads SampleScene, and
        // the listeners hold this instance.
        DontDestroyOnLoad(this.gameObject);
	}

	void Start()
    {
        LoadAds();
    }

    void Update()
    {

    }

    /// <summary>
    /// 广告播放完毕
    /// </summary>
    public void OnVideoComplete()
    {
        // JumpLevel false means the reward is stamina; true means skipping to the next level.
        if (!jumpLevel)
        {
            // The dialog is looked up by name and may not exist in the current scene, so the
            // message is only set when it is found.
            adsUi = GameObject.Find("CountNullUi");
            if (adsUi != null)
            {
                adsUi.GetComponent<CountNullUI_script>().Text.text = "播放完成,增加体力";
            }
            int Recount = PlayerPrefs.GetInt("ReCount");
            int MaxReCount = PlayerPrefs.GetInt("MaxReCount");
            // The cap is checked before adding, so the total can pass it: 9 with a MaxReCount of
            // 10 becomes 12, while 10 gets nothing.
            if(Recount < MaxReCount)
            {
                Recount += 3;
                PlayerPrefs.SetInt("ReCount", Recount);
                // Skipped when the counter label is not in the scene; the stored value is already
                // updated either way.
                if (GameObject.Find("ReCount_text") != null)
                {
                    GameObject.Find("ReCount_text").GetComponent<Text>().text = PlayerPrefs.GetInt("ReCount").ToString();
                }
            }
            // Time is set back to normal speed before the reload so the new scene does not start
            // with a changed timeScale.
            Time.timeScale = 1;
            SceneManager.LoadScene("Scenes/SampleScene");
        }
        else
        {
            // Next defaults to 0, so with no saved level the first skip sets it to 1.
            PlayerPrefs.SetInt("Next", PlayerPrefs.GetInt("Next", 0) + 1);
            // The highest reached level only rises while Clear is not 1, and ClearUI_script sets
            // Clear once all levels are done. With Next 5 and max 4, max becomes 5.
            if (PlayerPrefs.GetInt("Clear") != 1 && PlayerPrefs.GetInt("Next") >= PlayerPrefs.GetInt("max"))
            {
                PlayerPrefs.SetInt("max", PlayerPrefs.GetInt("Next", 0));
            }
            // A bonus ReCount point is given only when the DIY string is empty and max is anything
            // other than 101.
            if(PlayerPrefs.GetString("DIY") == "" && PlayerPrefs.GetInt("max") != 101)
            {
                PlayerPrefs.SetInt("ReCount", PlayerPrefs.GetInt("ReCount") + 1);
            }
            Time.timeScale = 1;
            SceneManager.LoadScene("Scenes/SampleScene");
        } 
    }

    private void LoadAds()
    {
        string codeId = "YOUR_REWARD_VIDEO_CODE_ID";

        // 激励视频
        if (AdsIsOn && rewardAd == null)
        {
            AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId(codeId)
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .SetRewardName("跳过等待") // 设置奖励名称
                .SetRewardAmount(1) // 设置奖励个数
                .SetUserID("user1") // 用户Id
                .SetMediaExtra("media_extra") // 附加参数
                .SetOrientation(AdOrientation.Vertical) // 必填参数，期望视频的播放方向：AdOrientation.Horizontal（横版）或 AdOrientation.Vertical（竖版）
                .Build();

            // Goes through the AdNative property, which creates the SDK object on first use.
            AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
        }
    }

    /// <summary>
    /// Grants the reward through OnVideoComplete straight away instead of playing rewardAd, then
    /// returns the localized CountNullTxt for the caller; the scene load started there completes
    /// after this returns.
    /// </summary>
    public string ShowAds()
    {
        OnVideoComplete();
        return UnitySingleton<Languages>.Instance.CountNullTxt;
    }

    /// <summary>
    /// Created once and cached, so every request reuses the same SDK object.
    /// </summary>
    private FenvaDex.Union.AdNative AdNative
    {
        get
        {
            if (this.adNative == null)
            {
                this.adNative = SDK.CreateAdNative();
            }
            return this.adNative;
        }
    }

    public bool JumpLevel
    {
        get
        {
            return jumpLevel;
        }
		set
        {
            jumpLevel = value;
        }
    }

	#region RewardAd
	/// <summary>
	/// Receives the result of the load request started in LoadAds.
	/// </summary>
	private sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        private AdsController adsController;

        public RewardVideoAdListener(AdsController adsController)
        {
            this.adsController = adsController;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnRewardError: " + message);
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(adsController));
            ad.SetDownloadListener(new AppDownloadListener(adsController));
            // Holding the ad here also stops LoadAds from sending another request until the ad is
            // closed.
            adsController.rewardAd = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
            
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("OnRewardVideoCached");
            // Flags the stored ad as downloaded; if no ad has been stored yet, the callback only
            // logs.
            if (adsController.rewardAd != null)
            {
                adsController.rewardAd.IsDownloaded = true;
            }
        }
    }

    private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        private AdsController adsController;

        public RewardAdInteractionListener(AdsController adsController)
        {
            this.adsController = adsController;
        }

        public void OnAdShow()
        {
            Debug.Log("rewardVideoAd show");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("rewardVideoAd bar click");
        }

        /// <summary>
        /// Dropping the reference and requesting again keeps one ad preloaded for the next view.
        /// </summary>
        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            adsController.rewardAd = null;
            adsController.LoadAds();
        }

        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");
            // Only this callback grants the reward; OnRewardVerify just logs the verification
            // result.
            adsController.OnVideoComplete();
        }

        public void OnVideoError()
        {
            Debug.LogError("rewardVideoAd error");
        }
        // 激励视频回调方法，可以得到奖励结果
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName);
        }
    }
    #endregion

    #region ExpressRewardAd
    /// <summary>
    /// Handles the same load results as RewardVideoAdListener, without logging errors and without
    /// marking the ad downloaded when it is cached.
    /// </summary>
    private sealed class ExpressRewardVideoAdListener : IRewardVideoAdListener
    {
        private AdsController adsController;

        public ExpressRewardVideoAdListener(AdsController adsController)
        {
            this.adsController = adsController;
        }

        public void OnError(int code, string message)
        {
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(adsController));
            ad.SetDownloadListener(new AppDownloadListener(adsController));
            adsController.rewardAd = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
            
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("OnExpressRewardVideoCached");
        }
    }
    #endregion

    /// <summary>
    /// Download progress callbacks only write log messages; none of them changes controller state.
    /// </summary>
    private sealed class AppDownloadListener : IAppDownloadListener
    {
        private AdsController adsController;

        public AppDownloadListener(AdsController adsController)
        {
            this.adsController = adsController;
        }

        public void OnIdle()
        {
            
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载中，点击下载区域暂停");
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载暂停，点击下载区域继续");
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("下载完成，点击下载区域重新下载");
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("安装完成，点击下载区域打开");
        }
    }
}
