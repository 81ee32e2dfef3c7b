/*
 * Shows a message with a single OK button. Ok runs the attached OkEvent once, clears it and hides
 * the panel.
 */
using UnityEngine;

public class OneButtonMessagePanel : MonoBehaviour
{
	public delegate void PopupEvent();
	public PopupEvent OkEvent;

	public UILabel Label;

	public void OnPanel(string msg)
	{
		Label.text = msg;

		NGUITools.SetActive(gameObject, true);
	}

	public void Ok()
	{
		if (OkEvent != null)
		{
			OkEvent();
			OkEvent = null;
		}

		NGUITools.SetActive(gameObject, false);
	}
}
