using UnityEngine;

/// <summary>
/// The game's side of a money purchase of jewels: the store is asked for the product, and a paid
/// purchase adds the item's jewels and saves them to the server; an unpaid one shows the failure.
/// </summary>
public class PurchaseManager : Singleton<PurchaseManager>
{
	// Google Play: the catalogue item's id.
	public void consume(string _id)
	{
		Buy("GooglePlay", _id, ItemData.GetItemInfo(ShopType.JEWEL).Find(x => x.ID == _id));
	}

	// App Store: "jewel_" and the item's count, as ItemPanel builds it.
	public void purchase(string _id)
	{
		Buy("AppStore", _id, ItemData.GetItemInfo(ShopType.JEWEL).Find(x => string.Format("jewel_{0}", (int)x.Count) == _id));
	}

	public void Buy(string _store, string _product, ItemInfo _item)
	{
		StoreBilling.Purchase(_store, _product, (bool paid) =>
		{
			if (paid)
			{
				UserDataBounder.user.AddJewel((int)_item.Count);
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel(MSG.SHOP_BUY_SUCCESS);
				StartCoroutine(DataBounder<UserDataBounder>.Instance.UpdateUserData(UserDataBounder.user));
				Singleton<PanelManager>.GetInstance.RefreshUserPanel();
			}
			else
			{
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel(MSG.SHOP_BUY_FAIL);
			}
		});
	}
}
