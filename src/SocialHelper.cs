/*
 * Takes a screenshot and passes its saved path to a native Twitter or Facebook poster. Callers get
 * the single component through GetInstance, which reuses one found in the scene or creates one,
 * then run PostImage as a coroutine, which waits one second between capture and posting.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class SocialHelper : MonoBehaviour
{
    /// <summary>
    /// Post the image to twitter.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void PostImageToTwitter(string filePath);

    /// <summary>
    /// Post the image to facebook.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void PostImageToFacebook(string filePath);

    // Singleton
    private static SocialHelper sInstance;

    /// <summary>
    /// Gets the GetInstance.
    /// </summary>
    /// <value>The get instance.</value>
    public static SocialHelper GetInstance {
        get {
            // The scene search runs only while no instance is cached, and a new GameObject is made
            // only if that search finds nothing.
            if (sInstance == null) {
                sInstance = (SocialHelper)FindObjectOfType (typeof(SocialHelper));
            }

            if (sInstance == null) {
                GameObject inst = new GameObject ("SocialHelper");
                sInstance = inst.AddComponent<SocialHelper> ();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Posts the image.
    /// </summary>
    public IEnumerator PostImage(SocialType type)
    {
        Debug.Log (string.Format ("Call Post Image : {0}", type.ToString ()));

        // Take Screeenshot
        string fileName = getCaptureFileName ();
        Application.CaptureScreenshot(fileName);

        // Wait a second for saving
        yield return new WaitForSeconds(1f);

        // Any other SocialType still takes the screenshot but posts nothing.
        if (type == SocialType.Facebook) 
        {
            // The native call gets persistentDataPath joined with the bare name given to
            // CaptureScreenshot.
            PostImageToFacebook(string.Format("{0}/{1}", Application.persistentDataPath, fileName));
        }
        else if (type == SocialType.Twitter) 
        {
            PostImageToTwitter(string.Format("{0}/{1}", Application.persistentDataPath, fileName));
        }
    }

    private string getCaptureFileName()
    {
        // Names are unique only to the second, so two captures within one second share a file
        // name.
        return string.Format ("capture_{0}.png", System.DateTime.Now.ToString ("yyyy-MM-dd-HH-mm-ss"));
    }
}
