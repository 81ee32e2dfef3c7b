/*
 * Shows one shop item's price and count and runs its purchase. SetPanel must run first: it stores
 * the item and reads the shop type from a ShopPanel three parents up, and both Buy and buy depend
 * on these. Buy confirms coin and gem prices through a two-button message, or hands cash prices to
 * the platform's store. buy then checks the balance, charges it, grants goods by shop type and
 * saves the user data.
 */
using UnityEngine;

public class ItemPanel : MonoBehaviour {

	public UILabel Price;
	public UILabel Count;

	ShopType mType;
	ItemInfo mItemInfo;
	
	public void SetPanel( ItemInfo item )
	{
		mItemInfo = item;

		mType = transform.parent.parent.parent.GetComponent<ShopPanel>().Type;

		// Cash prices get a dollar sign, so 0.99 shows as $0.99, while coin and gem prices show
		// the bare number.
		if( item.Type == PurchaseType.CASH )
		{
			Price.text = string.Format( "${0}", item.Price );
		}else
		{
			Price.text = item.Price.ToString();
		}

		Count.text = item.Count.ToString();
	}

	public void Buy()
	{
		switch( mItemInfo.Type )
		{
		case PurchaseType.COIN :
			Singleton<PanelManager>.GetInstance.TwoBtnMessage.OnPanel( MSG.SHOP_BUY ); 
			Singleton<PanelManager>.GetInstance.TwoBtnMessage.YesEvent+=buy;
			break;
		case PurchaseType.GEM :
			Singleton<PanelManager>.GetInstance.TwoBtnMessage.OnPanel( MSG.SHOP_BUY ); 
			Singleton<PanelManager>.GetInstance.TwoBtnMessage.YesEvent+=buy;
			break;
		case PurchaseType.CASH :
			switch (PlatformManager.platform)
			{
				case PLATFORMTYPE.ANDROID: 
					Singleton<PurchaseManager>.GetInstance.consume( mItemInfo.ID );
					break;
				case PLATFORMTYPE.IOS:
					// The iOS product name is built from the count label, so a count of 100 asks
					// for jewel_100.
					Singleton<PurchaseManager>.GetInstance.purchase( string.Format("jewel_{0}",int.Parse(Count.text) ));	
					break;
				case PLATFORMTYPE.FACEBOOK:
					Singleton<FacebookManager>.GetInstance.BuyItem(mItemInfo.Code);
					break;
				case PLATFORMTYPE.WEB: break;
					
			}
			break;
		}
	}

	void buy()
	{
		Debug.Log( UserDataBounder.user.GetGold+" : "+mItemInfo.Type );
		switch( mItemInfo.Type )
		{
		case PurchaseType.COIN :
			if(UserDataBounder.user.GetGold >=mItemInfo.Price ) {
				UserDataBounder.user.AddGold( -(int)mItemInfo.Price );
				// Paying with coins grants tickets only in the heart shop; the jewel and coin
				// cases add nothing.
				switch( mType )
				{
				case ShopType.JEWEL : break;
				case ShopType.COIN : break;
				case ShopType.HEART : TicketAgent.AddTicketCount( (int)mItemInfo.Count ); break;
				}
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel( MSG.SHOP_BUY_SUCCESS );
				// Saving runs as a coroutine on this panel, so the panel must stay active until
				// the upload finishes.
				StartCoroutine( DataBounder<UserDataBounder>.Instance.UpdateUserData( UserDataBounder.user ) );
				Singleton<PanelManager>.GetInstance.RefreshUserPanel();
			}else {
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel( MSG.SHOP_BUY_FAIL );
			}
			break;
		case PurchaseType.GEM :
			if(UserDataBounder.user.GetJewel >=mItemInfo.Price ) {
				UserDataBounder.user.AddJewel( -(int)mItemInfo.Price );
				// Paying with gems gives gold in the coin shop or tickets in the heart shop; the
				// jewel shop adds nothing.
				switch( mType )
				{
				case ShopType.COIN : UserDataBounder.user.AddGold( (int)mItemInfo.Count ); break;
				case ShopType.HEART : TicketAgent.AddTicketCount( (int)mItemInfo.Count ); break;
				}
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel( MSG.SHOP_BUY_SUCCESS );
				StartCoroutine( DataBounder<UserDataBounder>.Instance.UpdateUserData( UserDataBounder.user ) );
				Singleton<PanelManager>.GetInstance.RefreshUserPanel();
			}else {
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel( MSG.SHOP_BUY_FAIL );
			}
			break;
		}
	}
}
