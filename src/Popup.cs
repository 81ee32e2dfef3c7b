/*
 * Base for popups. On Start it builds PopValue positions from style, position and scale, registers
 * itself in PopupManager.popupList under its type, and puts itself into its hidden starting state.
 * ActivePanel toggles between hidden and shown by jumping, sliding or fading according to style,
 * with moved recording which side it is on. Yes and No run their one-shot callbacks, and No also
 * closes the popup through PopupManager.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIPanel))]
public class Popup : MonoBehaviour
{
	public delegate void PopupEvent();

	public POPTYPE type;
	
	public POPSTYLE style;
	public POPPOSITION position;
	public bool isEvent;
	public Vector2 scale;
	/// <summary>
	/// True while the popup counts as shown; each animation flips it when it starts.
	/// </summary>
	public bool moved = false;
	private UIPanel panel;
	private Transform trans;

	private PopValue popValue;
	
	public PopupEvent YesEvent;
	public PopupEvent NoEvent;
	
	public UILabel lb_event;
	
	/// <summary>
	/// Duration in seconds of the slide and fade animations.
	/// </summary>
	public float movingTime = 0.3f;
	
	void Start()
	{
		panel = Panel;
		
		// A zero scale stops setup before registration, so the popup is never added to popupList
		// and popValue stays null.
		if (scale == Vector2.zero)
		{
			Debug.LogError( type.ToString() + " Please Change Panel Scale!! " + gameObject.name);
			return;
		}
		
		popValue = new PopValue(style, position, scale);
		
		// Only the first popup of each type is registered. Later duplicates are logged and not
		// added, but they still run SetPanel.
		if (PopupManager.popupList.ContainsKey(type))
		{
			Debug.LogError( type.ToString() + " Is Already Has!!");
		}
		else
		{
			PopupManager.popupList.Add(type, this);
		}
		
		SetPanel();
	}

	public virtual void Init()
	{
		
	}

	public void SetPanel()
	{
		// Resets the popup to its hidden start: the base position, plus zero alpha for FADE or
		// zero scale for the zoom styles.
		LocalPosition = popValue.basePos;

		switch(style)
		{
			case POPSTYLE.NONE:
				break;

			case POPSTYLE.SLIDE:
				break;

			case POPSTYLE.FADE:
				panel.alpha = 0.0f;
				break;

			case POPSTYLE.ZOOM_IN:
				LocalScale = Vector3.zero;
				break;

			case POPSTYLE.ZOOM_OUT:
				LocalScale = Vector3.zero;
				break;
		}
	}

	public void ActivePanel(bool _open, string msg)
	{
		// Acts only when the requested state differs from moved, so asking to open an already open
		// popup does nothing.
		if (moved == _open)
		{
			return;
		}
		
		ActivePanel(msg);
	}

	public void ActivePanel(bool _open)
	{
		if (moved == _open)
		{
			return;
		}
		
		ActivePanel();
	}
	
	public void ActivePanel()
	{
		switch(style)
		{
			case POPSTYLE.NONE:
				PanelMoving();
				break;

			case POPSTYLE.SLIDE:
				// A coroutine started by name can be stopped by name. Stopping first means a new
				// call replaces a running slide or fade instead of running beside it.
				StopCoroutine("PanelSlide");
				StartCoroutine("PanelSlide");
				break;

			case POPSTYLE.FADE:
				StopCoroutine("PanelFade");
				StartCoroutine("PanelFade");
				break;

			// The zoom styles do not animate here and leave moved unchanged.
			case POPSTYLE.ZOOM_IN:
				break;

			case POPSTYLE.ZOOM_OUT:
				break;
		}
	}


	public void ActivePanel(string msg)
	{
		lb_event.text = msg;
		
		ActivePanel();
	}
	
	public void Yes()
	{
		if (YesEvent != null)
		{
			YesEvent();
			// Callbacks run once and are then cleared. Yes also drops NoEvent but leaves the popup
			// open, while No closes it.
			YesEvent = null;
		}
		
		NoEvent = null;
	}
	
	public void No()
	{
		if (NoEvent != null)
		{
			NoEvent();
			NoEvent = null;
		}
		
		YesEvent = null;
		btnClose_Click();
	}

	private void PanelMoving()
	{
		// NONE style jumps straight between the base and target positions with no animation.
		LocalPosition = moved ? popValue.basePos : popValue.targetPos;
		
		moved = !moved;
	}
	
	private IEnumerator PanelFade()
	{
		// Fades from 1 to 0 when closing or from 0 to 1 when opening. With movingTime 0.3, alpha
		// is 0.5 after 0.15 seconds.
		float startAlpha = moved ? 1.0f : 0.0f;
		float endAlpha = moved ? 0.0f : 1.0f;
		
		float startTime = Time.time;
		
		// moved flips at the start, so the popup counts as open or closed as soon as the animation
		// begins.
		moved = !moved;
		
		while (Time.time - startTime <= movingTime)
		{
			panel.alpha = Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / movingTime);
			
			yield return null;
		}
		
		// The loop can end just short of the endpoint, so the final value is set exactly.
		panel.alpha = endAlpha;
	}

	private IEnumerator PanelSlide()
	{
		
		Vector2 startPos = moved ? popValue.targetPos : popValue.basePos;
		Vector2 endPos = moved ? popValue.basePos : popValue.targetPos;
		
		float startTime = Time.time;
		
		moved = !moved;
		
		// The slide starts from its full start position, wherever the popup was before.
		LocalPosition = startPos;
		while (Time.time - startTime <= movingTime)
		{
			LocalPosition = Vector2.Lerp(startPos, endPos, (Time.time - startTime) / movingTime);
			yield return null;
		}
		
		// The end position is set exactly in case the loop stopped short of it.
		LocalPosition = endPos;
	}
	
	private IEnumerator PanelZoomIn()
	{
		yield return null;
	}
	
	private IEnumerator PanelZoomOut()
	{
		float slideTime = 0.3f;
		float startTime = Time.time;
		
		Vector2 startPos = moved ? popValue.targetPos : popValue.basePos;
		Vector2 endPos = moved ? popValue.basePos : popValue.targetPos;
		
		moved = !moved;
		
		LocalPosition = startPos;
		while (Time.time - startTime <= slideTime)
		{
			LocalPosition = Vector2.Lerp(startPos, endPos, (Time.time - startTime) / slideTime);
			yield return null;
		}
		
		LocalPosition = endPos;
	}
	
	//properties
	public Vector2 LocalPosition
	{
		// The Transform is looked up lazily, so these properties work even before Start has run.
		get
		{
			if (trans == null)
			{
				trans = GetComponent<Transform>();
			}
			return trans.localPosition;
		}
		
		set
		{
			if (trans == null)
			{
				trans = GetComponent<Transform>();
			}
			// Assigning a Vector2 here sets z to 0.
			trans.localPosition = value;
		}
	}
	
	public Vector3 LocalScale
	{
		get
		{
			if (trans == null)
			{
				trans = GetComponent<Transform>();
			}
			return trans.localScale;
		}
		
		set
		{
			if (trans == null)
			{
				trans = GetComponent<Transform>();
			}
			trans.localScale = value;
		}
	}
	
	public UIPanel Panel
	{
		get
		{
			if (panel == null)
			{
				panel = GetComponent<UIPanel>();
			}
			return panel;
		}
		
		set
		{
			if (panel == null)
			{
				panel = GetComponent<UIPanel>();
			}
			panel = value;
		}
	}

	public void btnClose_Click()
	{
		// Closing goes through PopupManager by type rather than through ActivePanel.
		PopupManager.ClosePopup(type);
	}
}
