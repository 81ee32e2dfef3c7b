using UnityEngine;

/// <summary>
/// A shop popup: on opening it lists the catalogue items of its Type, one ItemPanel a row, under
/// its scroll view's grid (ItemPanel finds this panel three levels up).
/// </summary>
public class ShopPanel : Popup
{
	public ShopType Type;

	public UIGrid grid;
	public ItemPanel itemRow;

	public override void Init()
	{
		// The catalogue does not change while the game runs, so the rows are made once.
		if (grid.transform.childCount == 0)
		{
			int i = 0;
			foreach (ItemInfo item in ItemData.GetItemInfo(Type))
			{
				GameObject row = NGUITools.AddChild(grid.gameObject, itemRow.gameObject);
				row.name = string.Format("ITEM_{0:D3}", i++);
				row.GetComponent<ItemPanel>().SetPanel(item);
			}
			grid.Reposition();
		}
		base.Init();
	}
}
