// Stand-in for the NGUI interface library: widgets, sprites, labels, panels, inputs, buttons,
// grids and scroll views keep their state; nothing is drawn. A click (the Player, in UICamera's
// place) sends OnClick to the button's object, and UIButton runs its onClick list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
	public UIAtlas atlas;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

/// <summary>The typed value is the text of the UILabel on the input's own object.</summary>
public class UIInput : MonoBehaviour
{
	public string value
	{
		get { return GetComponent<UILabel>().text; }
		set { GetComponent<UILabel>().text = value; }
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!enabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	/// <summary>Orders the children by name, one row a child.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.Cast<Transform>().OrderBy(t => t.name, System.StringComparer.Ordinal).ToList())
		{
			child.SetAsLastSibling();
			child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
