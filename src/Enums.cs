using UnityEngine;

/// <summary>
/// Each value is the main camera's Y offset; PanelManager.ViewChange turns it into the index
/// |value / 2000| - 1 of mainPanels.
/// </summary>
public enum MAINPANELTYPE
{
	START = -2000,
	LOAD = -4000,
	MAIN = -6000,
	PLAY = -8000,
	SCORE = -10000,
	WAIT = -12000,
	GUIDE = -14000
}

// Indexes the per-platform arrays, so the order matters.
public enum PLATFORMTYPE
{
	ANDROID,
	IOS,
	FACEBOOK,
	WEB,
	DEBUG
}

public enum POPTYPE
{
	LEADERBOARD,
	CHARACTER,
	ITEM,
	OPTION,
	SIGNUP,
	QUIT,
	NOTENOUGH,
	ONEBUTTON_MESSAGE,
	MESSAGE,
	COINSHOP,
	JEWELSHOP,
	HEARTSHOP
}

public enum POPSTYLE
{
	NONE,
	SLIDE,
	FADE,
	ZOOM_IN,
	ZOOM_OUT
}

public enum POPPOSITION
{
	CENTER,
	TOP,
	BOTTOM,
	LEFT,
	RIGHT
}

// ShopType and PurchaseType are parsed by name from Pang_Item.xml.
public enum ShopType
{
	JEWEL,
	COIN,
	HEART
}

public enum PurchaseType
{
	COIN,
	GEM,
	CASH
}

public enum SocialType
{
	Facebook,
	Twitter
}

public enum MONEYTYPE
{
	GOLD,
	JEWEL,
	CASH
}

// The plain kinds first, then the items, which never line up.
public enum CoinType
{
	RED,
	BLUE,
	GREEN,
	YELLOW,
	PURPLE,
	BOMB,
	CLOCK
}

public enum EffectList
{
	POP,
	BOOM
}
