/*
 * Sends events, screens and timings to Google Analytics, starting the session lazily on the first
 * call made while analyticsEnabled is on. With flurry set, no Google Analytics call is made, but
 * each call that passes the analyticsEnabled check is still written to the developer log.
 */
using UnityEngine;

public class AnalyticsManagerClass : MonoBehaviour { 
	/// <summary>
	/// Guards the one-time StartAnalytics call shared by all three send methods, so the session
	/// starts at most once per component.
	/// </summary>
	private bool hasInited=false;
	public GoogleAnalyticsV3 googleAnalyticsV3;

	public bool flurry;
	
	// Use this for initialization
	void Start () {
		// Registered in Start rather than Awake, so AppModel.Instance.analyticsManager stays null
		// until this has run.
		AppModel.Instance.analyticsManager = this;
	}
	public void StartAnalytics(){
		if (!flurry)
			googleAnalyticsV3.StartSession();
		AppModel.Instance.DebugLog("Analytics:StartTracking");
	}

	public void SendEvent(string category, string action, string label, long value){
		if (AppModel.Instance.analyticsEnabled) {
			if (!hasInited) {
				StartAnalytics ();
				hasInited = true;
			}
			if (!flurry)
				googleAnalyticsV3.LogEvent (category, action, label, value);
			AppModel.Instance.DebugLog ("Analytics:SendEvent: " + category + ", " + action + ", " + label + " " + value);
		}
	}

	public void SendCustomScreen(string screenName, int customDimensionNumber, string customDimensionValue){
		if (AppModel.Instance.analyticsEnabled) {	
			if (!hasInited) {
				StartAnalytics ();
				hasInited = true;
			}
			if (!flurry)
				googleAnalyticsV3.LogScreen (new AppViewHitBuilder().SetScreenName(screenName).SetCustomDimension(customDimensionNumber, customDimensionValue));
			AppModel.Instance.DebugLog ("Analytics:SendCustomScreen: " + screenName + ", " + customDimensionNumber + ", " + customDimensionValue);
		}
	}


	public void SendTiming(string timingCategory, int timingInterval, string timingName, string timingLabel){
		if (AppModel.Instance.analyticsEnabled) {
			if (!hasInited) {
				StartAnalytics ();
				hasInited = true;
			}
			if (!flurry)
				googleAnalyticsV3.LogTiming (timingCategory, timingInterval, timingName, timingLabel);
			AppModel.Instance.DebugLog ("Analytics:LogTiming" + timingCategory + ", " + timingInterval + "ms, " + timingName + ", " + timingLabel);
		}
	}

	
}
