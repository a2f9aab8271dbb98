// Stand-in for the Google Analytics plug-in (a server): each call prints one line with its values.
using UnityEngine;

public class AppViewHitBuilder
{
	public string screenName;
	public int customDimensionIndex;
	public string customDimensionValue;

	public AppViewHitBuilder SetScreenName(string name)
	{
		screenName = name;
		return this;
	}

	public AppViewHitBuilder SetCustomDimension(int index, string value)
	{
		customDimensionIndex = index;
		customDimensionValue = value;
		return this;
	}
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession()
	{
		Debug.Log("GA StartSession");
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GA LogEvent " + category + " " + action + " " + label + " " + value);
	}

	public void LogScreen(AppViewHitBuilder builder)
	{
		Debug.Log("GA LogScreen " + builder.screenName + " " + builder.customDimensionIndex + " " + builder.customDimensionValue);
	}

	public void LogTiming(string category, long interval, string name, string label)
	{
		Debug.Log("GA LogTiming " + category + " " + interval + " " + name + " " + label);
	}
}
