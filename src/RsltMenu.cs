/*
 * Handles the result board's buttons while RsltMng.RsltClcFlag is false. The wall button shows an
 * offer wall: a modal prefab on iPhone and on other platforms, or a plugin view on Android. The
 * next button asks the parent to return to the map. The share button captures the screen and
 * shares it with a score message. Each press scales the button up, and the release scales it back.
 */
using UnityEngine;
using System.Collections;

public class RsltMenu : MonoBehaviour
{
    public GameObject WallModal;
    private AudioSource EnterSound;
    private string imagePath;
    private string TwitMsg;

    void Awake()
    {
        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
        if (!RsltMng.RsltClcFlag)
        {
            gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        }
    }

    void OnMouseUp()
    {
        if (!RsltMng.RsltClcFlag)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }

            if (name == "WallBtn")
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Instantiate(WallModal);
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    APUnityPluginSetting parameters = new APUnityPluginSetting();
                    parameters.setParam(APUnityPluginSetting.iOSAppkey, "YOUR_IOS_APP_KEY");
                    parameters.setParam(APUnityPluginSetting.onStatusArea, true);
                    parameters.setParam(APUnityPluginSetting.orientation, "UIInterfaceOrientationPortrait");
                    parameters.setParam(APUnityPluginSetting.isClose, true);
                    parameters.setParam(APUnityPluginSetting.AndroidAppKey, "YOUR_ANDROID_APP_KEY");
                    APUnityPlugin.show(parameters);
                }
                else
                {
                    Instantiate(WallModal);
                }
            }

            // SendMessage to the parent object, so a component there must have a MoveMapScene
            // method.
            if (name == "NextBtn") { transform.parent.SendMessage("MoveMapScene"); }

            // Started by name as a coroutine, so the screenshot wait does not block this handler.
            if (name == "ShareBtn") { StartCoroutine("ShareCtr"); }
        }
    }

    /// <summary>
    /// Builds the share text from GameMng.GmStgNo and GameMng.ScrCnt, then captures the screen on
    /// iPhone or Android. The capture and imagePath must refer to the same screenshotR.png. On any
    /// other platform, imagePath keeps its earlier value, which is null on the first share.
    /// </summary>
    IEnumerator ShareCtr()
    {
        TwitMsg = "ステージ" + GameMng.GmStgNo + "を" + GameMng.ScrCnt + "点でクリア！" +
            "\n\n■くまのがっこう ジャッキーの間違い探し\nAndroid\nhttps://android.app.example/\niOS\nhttps://ios.app.example/";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.CaptureScreenshot("../Library/Caches/screenshotR.png");
            imagePath = Application.temporaryCachePath + "/screenshotR.png";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Application.CaptureScreenshot("screenshotR.png");
            imagePath = Application.persistentDataPath + "/screenshotR.png";
        }

        // CaptureScreenshot writes the file later rather than at once, so the share waits 0.5 s
        // for the file to exist.
        yield return new WaitForSeconds(0.5f);

        SocialConnector.Share(TwitMsg, string.Empty, imagePath);
    }
}
