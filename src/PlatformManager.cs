/*
 * Sets up the UI for the platform held in the static `platform` field. It does this by enabling
 * only the login and game panels whose index equals that platform's enum value. On Facebook it
 * makes the screen fullscreen and enlarges the UI camera size by 1.25, while WEB hides the share
 * sprites. The jewel shop is hidden on WEB only.
 */
using UnityEngine;


public class PlatformManager : Singleton<PlatformManager>
{
    public static PLATFORMTYPE platform = PLATFORMTYPE.ANDROID;

    public Camera[] uiCameras;
    public Camera uiFacebookCamera;
    public UIPanel[] loginPanel;
    public UIPanel[] gamePanel;
	public UIPanel buyJewelPanel;
	public UISprite[] shares;
    void Start()
    {
        float size = 1f;

        for (int i = 0; i < loginPanel.Length; i++)
        {
            // Indexes gamePanel with loginPanel's length, so gamePanel must be at least as long as
            // loginPanel.
            NGUITools.SetActive(loginPanel[i].gameObject, i == (int)platform);
            NGUITools.SetActive(gamePanel[i].gameObject, i == (int)platform);
        }

        switch (platform)
        {
            case PLATFORMTYPE.ANDROID:
                break; 

            case PLATFORMTYPE.FACEBOOK:
                size = 1.25f;
                Screen.fullScreen = true;
                break;

            case PLATFORMTYPE.IOS:
                break;

            case PLATFORMTYPE.WEB:
				foreach(UISprite share in shares)	NGUITools.SetActive(share.gameObject, false);
                break;
        }

        uiFacebookCamera.gameObject.SetActive(platform == PLATFORMTYPE.FACEBOOK );

        foreach (Camera ui in uiCameras)
            ui.orthographicSize = ui.orthographicSize * size;

        NGUITools.SetActive(buyJewelPanel.gameObject, !(platform == PLATFORMTYPE.WEB));
    }
}
