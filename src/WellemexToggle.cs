using UnityEngine;

/// <summary>
/// On/off look of an option switch. The setting itself is switched by the button's own onClick.
/// </summary>
public class WellemexToggle : MonoBehaviour
{
	public UISprite sprite;
	public string onSprite;
	public string offSprite;

	private bool isOn = true;

	public void OnClick()
	{
		isOn = !isOn;
		sprite.spriteName = isOn ? onSprite : offSprite;
	}
}
