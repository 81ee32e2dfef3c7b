using UnityEngine;

public class TwoButtonMessagePanel : MonoBehaviour
{
	public delegate void PopupEvent();
	public PopupEvent YesEvent;
	public PopupEvent NoEvent;

	public UILabel Label;

	public void OnPanel(string msg)
	{
		Label.text = msg;

		NGUITools.SetActive(gameObject, true);
	}

	public void Yes()
	{
		Answer(YesEvent);
	}

	public void No()
	{
		Answer(NoEvent);
	}

	private void Answer(PopupEvent answer)
	{
		// Both callbacks are cleared and the panel hidden before the answer runs, so each fires
		// once and a handler may open the panel again with new callbacks.
		YesEvent = null;
		NoEvent = null;

		NGUITools.SetActive(gameObject, false);

		if (answer != null)
		{
			answer();
		}
	}
}
