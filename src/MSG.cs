/// <summary>
/// Shared user-facing strings.
/// </summary>
public class MSG
{
	public const string GUILD_REGISTER = "Are you sure?";
	public const string GUILD_FULL = "This guild is already full.";
    //////////////////////////////////////////////////////////
    //キャラクター選択
    public const string CHARACTER_SELECT = "Is this ok?";

    //////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////
    //サインアップ
    public const string SIGNUP_WRONGNAMETYPE1 = "Allow letters and numbers only.\n(6~12)";
    public const string SIGNUP_WRONGNAMETYPE2 = "The username that is already registered.";
    public const string SIGNUP_WRONGPASSTYPE1 = "It is the wrong password.";
    public const string SIGNUP_WRONGPASSTYPE2 = "Please check your confirm password.";

    //////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////
    //ゲーム
    public const string GAME_ADDSECOND = "10 more seconds?";
    /// <summary>
    /// GameManger shows the GAME_ADDSECOND prompt through TwoBtnImgMessage when under 0.2 s of the
    /// round remain. No shown code reads this constant.
    /// </summary>
    public const string GAME_DONTJEWEL = "You don't have 3 jewel";
    /// <summary>
    /// This text matches, word for word, the literal that yesAddSecond in GameManger passes to
    /// OneBtnMessage when the player has no jewel. That method uses its own string, so editing this
    /// constant does not change that message.
    /// </summary>
    public const string GAME_DONTGOLD = "You don't have 1 jewel";
    //////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////
    //ショップ
    public const string SHOP_BUY = "Do you want to make a purchase?";
    /// <summary>
    /// SHOP_BUY_SUCCESS and SHOP_BUY_FAIL are the two outcome texts that follow the SHOP_BUY
    /// confirmation above.
    /// </summary>
    public const string SHOP_BUY_SUCCESS = "Purchase Success!";
    public const string SHOP_BUY_FAIL = "Purchase Fail!";
    //////////////////////////////////////////////////////////


    public const string SIGNUP_ID = "ID";
    /// <summary>
    /// This label and the two below are upper-case, like SIGNUP_ID.
    /// </summary>
    public const string SIGNUP_PASS = "PASSWORD";
    public const string SIGNUP_CONFIRM = "CONFIRM PASSWORD";
    public const string SIGNUP_ADDRESS = "PLEASE ENTER YOUR BITCOIN ADDRESS";
}
