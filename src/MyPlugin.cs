using UnityEngine;

/// <summary>
/// The Java GIF plugin of the Android build. gameObjectName names the object it reports to.
/// </summary>
public class MyPlugin
{
    public AndroidJavaObject instance;

    public MyPlugin(string gameObjectName)
    {
        instance = new AndroidJavaObject("com.flipbook.plugin.GifPlugin", gameObjectName);
    }
}
