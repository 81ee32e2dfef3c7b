/*
 * Slides the guild selector in and out with a TweenPosition. When a slide finishes, it flips the
 * shared GuildPanel.guildSlideIn flag and mirrors the slide button.
 */
using UnityEngine;

public class GuildSelectPanel : MonoBehaviour {

	public Transform SlideBtn;

	private TweenPosition mTween;

	// Use this for initialization
	void Start () {
		mTween = GetComponent<TweenPosition>();
		// The callback is hooked by method name, so renaming slideEvent silently detaches it.
		mTween.AddOnFinished(new EventDelegate(this, "slideEvent"));
	}

	public void OnClickSlide()
	{
		if (GuildPanel.guildSlideIn)
		{
			mTween.PlayReverse();
		}
		else
		{
			mTween.PlayForward();
		}
	}

	private void slideEvent()
	{
		// The flag only changes when the tween finishes, so a click during a slide still reads the
		// old state.
		if (GuildPanel.guildSlideIn)
		{
			GuildPanel.guildSlideIn = false;
			SlideBtn.localScale = Vector2.one;
		}
		else
		{			
			GuildPanel.guildSlideIn = true;
			SlideBtn.localScale = new Vector2(-1, 1);
		}
	}

}
