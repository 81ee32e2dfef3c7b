// Stand-in for the Android Native plug-in's AdMob controller: keeps and prints what it is asked
// (the banner shown or hidden, the in-app request's resolution); no ad service is reached.
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
	}

	public delegate void DataEventHandlerFunction(CEvent e);
}

public enum GoogleGender { Unknown, Male, Female }
public enum AndroidMonth { JANUARY = 1, FEBRUARY, MARCH, APRIL, MAY, JUNE, JULY, AUGUST, SEPTEMBER, OCTOBER, NOVEMBER, DECEMBER }
public enum GADBannerSize { BANNER, SMART_BANNER }
public enum GADInAppResolution { RESOLUTION_SUCCESS, RESOLUTION_FAILURE, RESOLUTION_INVALID_PRODUCT, RESOLUTION_CANCELED }

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T sInstance;

	public static T instance
	{
		get
		{
			if (sInstance == null) sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			return sInstance;
		}
	}
}

public class GoogleMobileAdBanner
{
	public bool IsVisible { get; internal set; }

	public void Show() { Set(true); }
	public void Hide() { Set(false); }
	public void Refresh() { }

	void Set(bool visible)
	{
		if (IsVisible != visible) System.Console.WriteLine(visible ? "AdMob: banner shown" : "AdMob: banner hidden");
		IsVisible = visible;
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	readonly Dictionary<string, DataEventHandlerFunction> listeners = new Dictionary<string, DataEventHandlerFunction>();
	public GoogleMobileAdBanner banner { get; private set; }
	public GADInAppResolution? lastResolution { get; private set; }

	public void Init(string adUnitId) { Debug.Log("AdMob: init " + adUnitId); }
	/// <summary>
	/// These targeting settings are dropped in this stub; the plug-in passes gender, keywords,
	/// birthday and the child-directed flag on to its ad requests.
	/// </summary>
	public void SetGender(GoogleGender gender) { }
	public void AddKeyword(string keyword) { }
	public void SetBirthday(int year, AndroidMonth month, int day) { }
	public void TagForChildDirectedTreatment(bool value) { }

	public void addEventListener(string eventName, DataEventHandlerFunction handler) { listeners[eventName] = handler; }

	/// <summary>What the ad service would send: an event with its data, to the listener.</summary>
	public void dispatch(string eventName, object data)
	{
		DataEventHandlerFunction handler;
		if (listeners.TryGetValue(eventName, out handler)) handler(new CEvent { name = eventName, data = data });
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		// A new banner shows at once.
		System.Console.WriteLine("AdMob: banner created");
		banner = new GoogleMobileAdBanner { IsVisible = true };
		return banner;
	}

	public void RecordInAppResolution(GADInAppResolution resolution)
	{
		lastResolution = resolution;
		System.Console.WriteLine("AdMob: in-app resolution " + resolution);
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message) { System.Console.WriteLine("Popup " + title + ": " + message); }
}
