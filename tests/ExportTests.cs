using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using Xunit;

/// <summary>
/// Checks exporting through button clicks: Export pressed during play leaves the game playing,
/// while Export once stopped writes a single GIF of the pages, leaves no PNG behind and ends in the
/// stop state; the Test button writes ScreenShot.png into the data folder.
/// </summary>
public class ExportTests : SceneTest
{
    [Fact]
    public void ExportWritesAGifOfEveryPage()
    {
        Run("click Btn_Insert", "click Btn_Insert", "click Btn_Play", "click Btn_Export");
        Assert.Equal(State.play, GameState.state);
        Run("click Btn_Play", "click Btn_Export");
        Assert.Equal("开始导出", painter.uimanager.toast.text);
        Run("wait 3");
        using (Image gif = Image.Load(Directory.GetFiles(dataPath, "*.gif").Single()))
        {
            // Three frames are expected, one for the start page and one for each of the two
            // inserted pages; a GIF frame delay counts hundredths of a second, so 12 means 0.12 s
            // per frame.
            Assert.Equal(3, gif.Frames.Count);
            Assert.All(gif.Frames, frame => Assert.Equal(12, frame.Metadata.GetGifMetadata().FrameDelay));
        }
        Assert.Empty(Directory.GetFiles(dataPath, "*.png"));
        Assert.Equal(3, Regex.Matches(log.ToString(), "ShowPurePage").Count);
        Assert.Equal("导出完成", painter.uimanager.toast.text);
        Assert.Equal(State.stop, GameState.state);
        Assert.True(Pages[1].page.activeSelf && Pages[2].page.activeSelf);
    }

    [Fact]
    public void TestButtonMakesThePluginWriteAScreenshot()
    {
        Run("click Btn_Test");
        Assert.True(File.Exists(Path.Combine(dataPath, "ScreenShot.png")));
    }
}
