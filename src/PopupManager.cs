/*
 * Opens and closes popups kept in a static dictionary keyed by type, so any code can reach them
 * without an instance. Every lookup uses the indexer, so a type that was never registered throws
 * KeyNotFoundException. SetView moves the manager to its off-screen base position one second after
 * Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupManager : Singleton<PopupManager> {
	
	public static Vector2 basePosition = new Vector2(-4000,2000);
	
	public static float screenWidth = 720;
	public static float screenHeight = 1280;
	
	public static Dictionary<POPTYPE, Popup> popupList = new Dictionary<POPTYPE, Popup>();
	
	void Start () {
		StartCoroutine(SetView());
	}
	
	public IEnumerator SetView()
	{
		yield return new WaitForSeconds(1);
		transform.localPosition = basePosition;
		
	}
	
	public IEnumerator PopupListInit()
	{
		foreach(KeyValuePair<POPTYPE, Popup> keyVal in popupList)
		{
		    keyVal.Value.Init();
		}
		
		yield return null;
		
	}
	
	/// <summary>
	/// Opens the popup, then calls Init on it; the two-argument overload only opens it.
	/// </summary>
	public static Popup OpenPopup(POPTYPE _type)
	{
		Popup popup = OpenPopup(_type, true);
	    popup.Init();
		return popup;
	}
	
	public static Popup OpenPopup(POPTYPE _type,bool _needCollider)
	{
	    
		Popup popup = popupList[_type];
		popup.ActivePanel(true);
		
		return popup;
	}
	
	public static void ClosePopup(POPTYPE _type)
	{
	    
		popupList[_type].ActivePanel(false);
		
		bool popMove = false;
		
		foreach(KeyValuePair<POPTYPE, Popup> keyVal in popupList)
		{
			if(keyVal.Value.moved && !keyVal.Value.isEvent)
			{
				popMove = true;
				break;
			}
		    
		}
	}
	
	
    /// <summary>
    /// Deactivates every registered popup without calling Init.
    /// </summary>
    public static void CloseAllPopup()
    {
		foreach(KeyValuePair<POPTYPE, Popup> keyVal in popupList)
		{
		    keyVal.Value.ActivePanel(false);
		}
    }
	
}
