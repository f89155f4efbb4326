// Replacement for the Java GIF plugin of the Android build, reached through AndroidJavaObject under
// its Java name. It does the work with ImageSharp: PNG frames in, an animated GIF out, written into
// the app's files folder.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;

namespace com.flipbook.plugin
{
    public class GifPlugin
    {
        private string fileName;
        private int frameDelay; // hundredths of a second, as a GIF keeps it
        private Image<Rgba32> gif;

        /// <summary>gameObjectName names the Unity object the Java side would message; nothing is sent back here.</summary>
        public GifPlugin(string gameObjectName)
        {
        }

        /// <summary>Starts a GIF whose frames last interval ms. 0, or -1 when the interval is under the 10 ms a GIF can keep.</summary>
        public int GifStart(string name, int interval)
        {
            gif?.Dispose();
            gif = null;
            fileName = name;
            frameDelay = interval / 10;
            return frameDelay > 0 ? 0 : -1;
        }

        /// <summary>Adds the PNG at path as the next frame. The number of frames, or -1 when no GIF is started.</summary>
        public int GifAddPng(string path)
        {
            if (fileName == null) return -1;
            using (Image<Rgba32> png = Image.Load<Rgba32>(path))
            {
                ImageFrame<Rgba32> frame = gif == null ? (gif = png.Clone()).Frames.RootFrame : gif.Frames.AddFrame(png.Frames.RootFrame);
                frame.Metadata.GetGifMetadata().FrameDelay = frameDelay;
            }
            return gif.Frames.Count;
        }

        /// <summary>Writes the looping GIF into the context's files folder. The number of frames, or -1 when there is none.</summary>
        public int GifFinish(android.content.Context context)
        {
            if (gif == null) return -1;
            gif.Metadata.GetGifMetadata().RepeatCount = 0;
            gif.SaveAsGif(Path.Combine(context.getFilesDir(), fileName));
            int frames = gif.Frames.Count;
            gif.Dispose();
            gif = null;
            fileName = null;
            return frames;
        }

        /// <summary>Writes a PNG of the screen into the app's files folder (blank: there is no renderer).</summary>
        public void ScreenShotPng()
        {
            string path = Path.Combine(com.unity3d.player.UnityPlayer.currentActivity.getFilesDir(), "ScreenShot.png");
            UnityEngine.ScreenCapture.WriteBlankScreen(path);
            UnityEngine.Debug.Log("ScreenShotPng: " + path);
        }
    }
}
