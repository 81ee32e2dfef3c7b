/*
 * Switches the main view by moving one camera to a vertical offset equal to the panel type's value
 * and initialising the matching panel. It also shows the guild panel only on MAIN, and hides the
 * ad banner on play, guide, load, start and wait screens. RefreshUserPanel updates the guild
 * leaderboard when the user has a guild, then the labels of panel 2.
 */
using UnityEngine;

using FBManager;

public class PanelManager : Singleton<PanelManager>
{
    public Transform mainViewCam;
    public GuildPanel _GuildPanel;
    public OneButtonMessagePanel OneBtnMessage;
    public TwoButtonImageMessagePanel TwoBtnImgMessage;
    public TwoButtonMessagePanel TwoBtnMessage;
    public MainPanel[] mainPanels;

    public static MAINPANELTYPE nowPanel = MAINPANELTYPE.LOAD;
    public GameObject backSpace;

    public int panelIndex = 0;

	Vector2 guildPanelPos = new Vector2(-5230, 117);

    public void ViewChange(MAINPANELTYPE _panel)
    {
        nowPanel = _panel;
		
        // Integer division maps the type value to an array slot; for example, a value of -6000
        // gives Abs(-3) - 1 = 2.
        panelIndex = Mathf.Abs((int)_panel / 2000) - 1;
        mainViewCam.localPosition = new Vector3(0, (int)_panel, 0);
        mainPanels[panelIndex].Init();

		NGUITools.SetActive (_GuildPanel.gameObject, _panel == MAINPANELTYPE.MAIN);
		// The guild panel is moved back to its fixed position on every view change, even while
		// hidden.
		_GuildPanel.gameObject.transform.localPosition = guildPanelPos;
		
		if(_panel == MAINPANELTYPE.MAIN)
			RefreshUserPanel();

        backSpace.SetActive(_panel == MAINPANELTYPE.PLAY);
        if (_panel == MAINPANELTYPE.PLAY || nowPanel == MAINPANELTYPE.GUIDE || nowPanel == MAINPANELTYPE.LOAD || nowPanel == MAINPANELTYPE.START || nowPanel == MAINPANELTYPE.WAIT)
        {
            AdmobManager.GetInstance.BannerHide();
        }
        else
        {
            AdmobManager.GetInstance.BannerShow();
        }
    }

    public void RefreshUserPanel()
    {
       if (UserDataBounder.user.IsHaveGuild)
           DataBounder<UserDataBounder>.Instance.GuildLeaderBoardRefresh();
        // Assumes the panel at index 2 holds the user labels.
        mainPanels[2].RefreshUserLabel();
    }

}
