// Stand-in for the native rate pop-ups (a device dialog). The device's answer arrives as the
// message OnRatePopUpAnswer with RATED, REMIND or DECLINED; the pop-up then dispatches "complete".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object dispatcher;
		public object data;
	}

	public class RatePopUp : MonoBehaviour
	{
		Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action<CEvent>>();
			listeners[eventName].Add(handler);
		}

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
		}

		/// <summary>
		/// No dialog opens: the title and message are only logged, and the button labels and url
		/// passed to Create are dropped, where the real pop-up shows them.
		/// </summary>
		protected static T Open<T>(string title, string message) where T : RatePopUp, new()
		{
			Debug.Log(typeof(T).Name + ": " + title + " - " + message);
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}

		public void OnRatePopUpAnswer(string answer)
		{
			if (listeners.ContainsKey("complete"))
			{
				foreach (Action<CEvent> handler in listeners["complete"].ToArray()) handler(new CEvent { dispatcher = this, data = answer });
			}
			Destroy(gameObject);
		}
	}

	public class IOSRateUsPopUp : RatePopUp
	{
		public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
		{
			return Open<IOSRateUsPopUp>(title, message);
		}
	}

	public class AndroidRateUsPopUp : RatePopUp
	{
		public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
		{
			return Open<AndroidRateUsPopUp>(title, message);
		}
	}
}
