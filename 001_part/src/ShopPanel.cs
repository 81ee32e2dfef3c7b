using UnityEngine;

// Placeholder until its own issue: the shop popup that lists its ShopType's items.
public class ShopPanel : Popup
{
	public ShopType Type;
}
