/*
 * Unity component, created as a singleton, that forwards ad, app-rating, analytics and leaderboard
 * requests to methods on the current Android activity through JNI. The Instance getter builds the
 * object and looks up the activity. Most methods do nothing but call by name into that stored
 * activity, so they should be reached through Instance. Interstitials can be rate-limited by a
 * shared timestamp, which UpdateReward also resets after a rewarded callback.
 */
using UnityEngine;

public class Advertisement : MonoBehaviour {

	private Advertisement() { }
	
	private static readonly object syncObject = new object();
	
	private static Advertisement advertisement;
	
	public AndroidJavaClass jc;
	public AndroidJavaObject currentActivity;
	
	/// <summary>
	/// Double-checked locking creates the component only once. It is added to a new GameObject,
	/// which then looks up the UnityPlayer activity. DontDestroyOnLoad keeps the object, and its
	/// Java references, alive across scene loads.
	/// </summary>
	public static Advertisement Instance {
		get {
			if (advertisement == null) {
				lock (syncObject) {
					if (advertisement == null) {
						GameObject parent = new GameObject ("Advertisement");
						advertisement = parent.AddComponent<Advertisement> ();
                        advertisement.CreateAndroidReference ();
						DontDestroyOnLoad (parent);
					}
				}
			}
			return advertisement;
		}
	}
    private const int FULLSCREENAD_DURATION = 50; //广告全屏展现的时间间隔(秒)
    private float _fullScreenAD_Duration;
    /// <summary>
    /// Starts at 0, so the first throttled interstitial can show once 50 seconds have passed since
    /// startup.
    /// </summary>
    private int _lastFullScreenADPlayTime; //最近一次展示广告的时间，单位为秒

    public delegate void RewardedDelegate(string message);

    public RewardedDelegate rewardedDelegate;

    public void CreateAndroidReference () {
		Debug.Log ("******创建android引用");
		jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	public void ShowAdmobBar() {
		Debug.Log("******显示Admob条形广告");
		currentActivity.Call("ShowAdmobBar");
	}

	public void HideAdmobBar() {
		Debug.Log("******隐藏Admob条形广告");
		currentActivity.Call("HideAdmobBar");
	}

	public void ShowAdmobRect() {
		Debug.Log("******显示Admob方形广告");
		currentActivity.Call("ShowAdmobRect");
	}

	public void HideAdmobRect() {
		Debug.Log("*******隐藏Admob方形广告");
		currentActivity.Call("HideAdmobRect");
	}

    public void ShowInterstitialInDuration() {
        //判断两次插页广告显示的时间间隔
        _fullScreenAD_Duration = (Time.realtimeSinceStartup - _lastFullScreenADPlayTime);
        if (_fullScreenAD_Duration >= FULLSCREENAD_DURATION) {
            Debug.Log("UNITY******显示inDuration插页广告");
            // Truncating to whole seconds can make the next allowed time up to a second earlier.
            _lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
            currentActivity.Call("ShowInterstitial");
        }
    }

    public void ShowInterstitial() {
		Debug.Log ("******立刻显示插页广告");
		currentActivity.Call("ShowInterstitial");
	}

    public void ShowRewardedVideo() {
        Debug.Log("******显示奖励视频");
        currentActivity.Call("ShowRewardedVideo");
    }

    public void ShowChartboostInterstitial() {
        Debug.Log("******显示Chartboost插页广告");
    }
    
    public void ShowRateApp() {
        Debug.Log("******显示评价界面");
        currentActivity.Call("ShowRateApp");
    }

    public void FlurryLogEvent(int index) {
        Debug.Log("******Flurry统计分析"+index);
        currentActivity.Call ("FlurryLogEvent", index);
    }

    public void InitAdsInGame() {
        Debug.Log("******在游戏中初始化广告，用于提高启动速度");
        currentActivity.Call("InitAdsInGame");
    }

    public void UpdateReward(string message) {
        Debug.Log ("******收到："+message);
        // The timer is reset only when a listener is registered, so a reward delays the next
        // throttled interstitial by the full interval.
        if(rewardedDelegate != null) {
            rewardedDelegate(message);
            _lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
        }
    }

    public void SubmitScore(int type, int score) {
        Debug.Log("******提交分数到排行榜 类型： "+type+" 分数："+score);
        // For type 2 and score 1500 this sends the single string "2,1500", which the Java side
        // must split.
        string content = type+","+score;
        AndroidJavaObject jStr = new AndroidJavaObject("java.lang.String",content);
        currentActivity.Call("SubmitScore",jStr);
        // Releases the Java string reference once the call returns.
        jStr.Dispose();
    }
	
    public void ShowLeaderboard(int type) {
        Debug.Log("******显示排行榜 类型： "+type);
        string content = type.ToString ();
        AndroidJavaObject jStr = new AndroidJavaObject ("java.lang.String", content);
        currentActivity.Call("ShowLeaderboard", jStr);
        jStr.Dispose();
    }
}
