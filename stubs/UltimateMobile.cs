// Stand-in for Ultimate Mobile: no share sheet or game services here; shares and the achievements UI are logged.
using UnityEngine;

public static class UM_ShareUtility
{
    public static void FacebookShare(string url)
    {
        Debug.Log("Facebook share: " + url);
    }

    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Debug.Log("Share: " + caption + message + " " + texture.width + "x" + texture.height);
    }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public bool IsConnected { get; private set; }

    public void Connect()
    {
        // Connects at once here; Ultimate Mobile connects asynchronously and reports the result
        // later.
        IsConnected = true;
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("Achievements UI");
    }
}
