// Stand-in for the Android side reached through AndroidJavaObject: Unity's player activity and the
// application context, whose files folder is Unity's persistentDataPath. It is not Android.
namespace android.content
{
    public class Context
    {
        public Context getApplicationContext()
        {
            return this;
        }

        public string getFilesDir()
        {
            return UnityEngine.Application.persistentDataPath;
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static android.content.Context currentActivity = new android.content.Context();
    }
}
