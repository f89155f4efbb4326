/*
 * Checks the UI: the first-start message box, the toast that closes by itself, showing and closing
 * windows by name, swapping the slot buttons, and the tutorial's alternating frames and extra
 * pages. Calling Program.Start again on the same data folder acts as a restart, and wait commands
 * advance time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests : SceneTest
{
    [Fact]
    public void FirstStartShowsTheMessageBoxOnce()
    {
        Assert.True(Find("MsgBox").activeSelf);
        Assert.Equal(LocalizationManager.GetInstance.GetValue("isTutorial"), Find("MsgBox/Text").GetComponent<Text>().text);
        Run("click MsgBox/Btn_Ok");
        Assert.False(Find("MsgBox").activeSelf);
        // The second start uses the same folder, so whatever the first start recorded there keeps
        // the box hidden.
        Program.Start(dataPath);
        Assert.False(Find("MsgBox").activeSelf);
    }

    [Fact]
    public void ToastClosesByItself()
    {
        painter.uimanager.ShowMsg("hello");
        Run("up");
        Assert.Equal("hello", painter.uimanager.toast.text);
        Assert.False(painter.uimanager.MsgIsClosed());
        // Two seconds of waiting is enough for the toast to count as closed.
        Run("wait 2");
        Assert.True(painter.uimanager.MsgIsClosed());
    }

    [Fact]
    public void WindowsOpenByNameAndSlotButtonsSwap()
    {
        UIManager ui = painter.uimanager;
        ui.ShowWindow("Win_Open");
        Assert.True(painter.Win_open.activeSelf);
        ui.CloseAllWindow();
        Assert.False(painter.Win_open.activeSelf);
        Assert.False(Find("MsgBox").activeSelf);
        ui.ShowBtn("Btn_PlaySpeed");
        Assert.True(painter.Btn_PlaySpeed.activeSelf);
        Assert.False(painter.Btn_PenColor.activeSelf);
        // ShowLastBtn restores Btn_PenColor, the button that was visible before ShowBtn.
        ui.ShowLastBtn();
        Assert.True(painter.Btn_PenColor.activeSelf);
        Assert.False(painter.Btn_PlaySpeed.activeSelf);
    }

    [Fact]
    public void TutorialAlternatesItsFramesAndRemovesItsPages()
    {
        Run("click Btn_Help");
        Assert.True(painter.tutorial.activeSelf);
        // Two tutorial pages are added to the one drawing page; closing the tutorial leaves only
        // the drawing page.
        Assert.Equal(3, Pages.Count);
        GameObject frame1 = Find("frame1(Clone)");
        GameObject frame2 = Find("frame2(Clone)");
        Assert.True(frame1.activeSelf);
        Assert.False(frame2.activeSelf);
        // After 0.2 seconds the active frame has swapped.
        Run("wait 0.2");
        Assert.False(frame1.activeSelf);
        Assert.True(frame2.activeSelf);
        Run("click Btn_CloseTutorial");
        Assert.False(painter.tutorial.activeSelf);
        Assert.Single(Pages);
        // frame2 was active before closing, so it no longer being active in the hierarchy shows
        // that its page went with the tutorial.
        Assert.False(frame2.activeInHierarchy);
    }
}
