using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the painter scene through the SceneTest helpers. Run takes text commands such as
/// "click Btn_Undo", "touch x y", "scroll 1", "wait 0.15" and "up", Stroke takes x, y pairs, and
/// the asserts then read back pages, lines, cameras and button state. The tests cover the first
/// frame, drawing, undo and redo, two-finger zoom and pan, pen width, the eraser, pages, copy and
/// paste, playback and recording. The last test drives CommandPool directly with lambdas that
/// record what ran.
/// </summary>
public class PainterTests : SceneTest
{
    [Fact]
    public void FirstFrameRunsAwakeAndStart()
    {
        Camera main = Find("Main Camera").GetComponent<Camera>();
        Assert.Equal(main.aspect, painter._currentCamera.aspect);
        Assert.Equal(main.aspect, painter._lastCamera.aspect);
        Assert.Equal(State.stop, GameState.state);
        Assert.Equal(GameInfo.CurrentPageOffset, Current.page.transform.position);
        Assert.Equal(GameInfo.CurrentPageOffset, painter._currentCamera.transform.position);
        Assert.Equal(GameInfo.LastPageOffset, painter._lastCamera.transform.position);
        // The scrollbar starts at 0.2, so the width lies a fifth of the way from minWidth to
        // maxWidth; with 1 and 11 that gives 1 + 10 * 0.2 = 3.
        Assert.Equal(0.2f, painter.penColor.scrollbar.value);
        Assert.Equal(Mathf.Lerp(painter.penColor.minWidth, painter.penColor.maxWidth, 0.2f), painter.line_width);
        Assert.Contains("这是第一次打开APP", log.ToString());
    }

    [Fact]
    public void MovingFingerDrawsALineAndATapLeavesNone()
    {
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        LineRenderer line = Line(Current.lines.Single());
        // The finger passed through four points, but the line holds two positions.
        Assert.Equal(2, line.positionCount);
        Assert.Equal(Color.black, line.startColor);
        Assert.Equal(painter.line_width, line.startWidth);
        // A move of about 28 px, from (500, 500) to (520, 520), and a single tap both leave no new
        // line and no new child under the page.
        Stroke(500, 500, 510, 510, 520, 520);
        Stroke(600, 600);
        Assert.Single(Current.lines);
        Assert.Equal(1, Current.page.transform.childCount);
    }

    [Fact]
    public void UndoHidesTheLastLineAndRedoBringsItBack()
    {
        // Undo with nothing done yet must not fail or change anything.
        Run("click Btn_Undo");
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        Stroke(100, 500, 200, 500, 300, 500, 400, 500);
        GameObject second = Current.lines[1];
        Run("click Btn_Undo");
        Assert.False(second.activeSelf);
        Assert.Single(Current.lines);
        Run("click Btn_Redo");
        Assert.True(second.activeSelf);
        Assert.Same(second, Current.lines[1]);
        Run("click Btn_Undo");
        // A new stroke after an undo drops the redo history, so the Redo that follows does not
        // bring back the hidden second line.
        Stroke(100, 900, 200, 900, 300, 900, 400, 900);
        Run("click Btn_Redo");
        Assert.False(second.activeSelf);
        Assert.Equal(2, Current.lines.Count);
    }

    [Fact]
    public void TwoFingersZoomPanAndDropAHalfDrawnLine()
    {
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        Vector3 before = Line(Current.lines[0]).GetPosition(0);
        Camera main = Find("Main Camera").GetComponent<Camera>();
        // The two fingers spread from 80 to 280 to 480 px apart while their midpoint stays at x
        // 540; this lowers the field of view below 60 and moves the camera off x 0.
        Run("touch 500 900 580 900", "touch 400 900 680 900", "touch 300 900 780 900", "up");
        Assert.True(main.fieldOfView < 60);
        Assert.NotEqual(0, main.transform.position.x);
        // Spreading the fingers 200000 px apart stops the field of view at 5.
        Run("touch 100 900 110 900", "touch 100 900 120 900", "touch -100000 900 100000 900", "up");
        Assert.Equal(5, main.fieldOfView);
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        // After the zoom and pan, the same screen points give a different world position for the
        // line's first point.
        Assert.NotEqual(before, Line(Current.lines[1]).GetPosition(0));

        // A second finger arriving in the middle of a stroke drops the half-drawn line: there are
        // still two lines and two page children, and the state stays stop.
        Run("touch 100 100", "touch 200 200", "touch 300 300", "touch 300 300 500 500", "touch 300 300 600 600", "up");
        Assert.Equal(2, Current.lines.Count);
        Assert.Equal(2, Current.page.transform.childCount);
        Assert.Equal(State.stop, GameState.state);
    }

    [Fact]
    public void ScrollbarSetsTheWidthOfTheNextStroke()
    {
        // "scroll 1" puts the scrollbar at its top, so the next line takes maxWidth, which is Lerp
        // at t = 1.
        Run("scroll 1");
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        Assert.Equal(painter.penColor.maxWidth, Line(Current.lines[0]).startWidth);
        Assert.Equal(1f, painter.scrollbar_value);
    }

    [Fact]
    public void EraserSwapsColourWidthAndSlotButton()
    {
        float penWidth = painter.line_width;
        // The erase toggle swaps in white and eraser_width and shows the eraser-size button in
        // place of the pen-colour one. A second press restores black and the earlier pen width.
        Run("click Btn_Erase");
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        Assert.Equal(Color.white, Line(Current.lines[0]).startColor);
        Assert.Equal(painter.eraser_width, Line(Current.lines[0]).startWidth);
        Assert.False(painter.Btn_PenColor.activeSelf);
        Assert.True(painter.Btn_EraseSize.activeSelf);
        Assert.Equal("paint", painter.image_btn_erase.overrideSprite.name);
        Run("click Btn_Erase");
        Assert.Equal(Color.black, painter.line_color);
        Assert.Equal(penWidth, painter.line_width);
        Assert.True(painter.Btn_PenColor.activeSelf);
        // During play the eraser button leaves erase_flag off.
        Run("click Btn_Play", "click Btn_Erase");
        Assert.False(painter.erase_flag);
    }

    [Fact]
    public void PagesInsertDeleteAndStopAtTheEnds()
    {
        PageObj first = Current;
        Run("click Btn_Insert");
        Assert.Equal("2", painter.Text_PageNum.text);
        // After Insert the earlier page sits at LastPageOffset and stays shown. One more Insert
        // and Next hide it, so only the page just before the current one is shown.
        Assert.Equal(GameInfo.LastPageOffset, first.page.transform.position);
        Assert.True(first.page.activeSelf);
        Run("click Btn_Insert", "click Btn_Next");
        Assert.False(first.page.activeSelf);
        Assert.Equal(2, CurrentIndex);
        // Three Previous presses from index 2 stop at 0 instead of wrapping.
        Run("click Btn_Previous", "click Btn_Previous", "click Btn_Previous");
        Assert.Equal(0, CurrentIndex);
        Assert.Equal("1", painter.Text_PageNum.text);
        // Insert on page 0 puts the new page at index 1, and deleting that page returns to the
        // page before it.
        Run("click Btn_Insert");
        Assert.Equal(1, Pages.IndexOf(Current));
        Run("click Btn_Delete");
        Assert.Equal(3, Pages.Count);
        Assert.Same(first, Current);
        Run("click Btn_Delete", "click Btn_Delete");
        PageObj last = Current;
        // Deleting the only page puts a fresh page in its place, and the deleted page is taken out
        // of the scene.
        Run("click Btn_Delete");
        Assert.Single(Pages);
        Assert.NotSame(last, Current);
        Assert.False(last.page.activeInHierarchy);
    }

    [Fact]
    public void CopyPastesLinesOntoAnotherPageWithUndo()
    {
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        Vector3 point = Line(Current.lines[0]).GetPosition(0);
        Run("click Btn_Insert", "click Btn_Cpy", "click Btn_Cpy");
        Assert.Empty(Current.lines);
        Assert.Equal("copy", painter.image_btn_cpy.overrideSprite.name);
        GameObject emptyPage = Current.page;
        // The line is copied on the first page and pasted on the second, keeping its first
        // position. The paste puts a new page object in place of the empty one; Undo swaps the
        // empty page back, and Redo brings back the pasted page.
        Run("click Btn_Previous", "click Btn_Cpy", "click Btn_Next", "click Btn_Cpy");
        Assert.Equal(point, Line(Current.lines.Single()).GetPosition(0));
        GameObject pasted = Current.page;
        Run("click Btn_Undo");
        Assert.Same(emptyPage, Current.page);
        Assert.True(emptyPage.activeSelf);
        Assert.False(pasted.activeSelf);
        Assert.Empty(Current.lines);
        Run("click Btn_Redo");
        Assert.Same(pasted, Current.page);
        Assert.Single(Current.lines);
    }

    [Fact]
    public void PlayLoopsThroughThePagesAndStopRestoresTheView()
    {
        Run("click Btn_Insert", "click Btn_Insert", "click Btn_Play");
        // Play shows only the first page. The waits of 0.15 s and then 0.12 s each move one page
        // on, wrapping from 2 back to 0.
        Assert.Equal(new[] { true, false, false }, Pages.Select(p => p.page.activeSelf));
        Assert.True(painter.Btn_PlaySpeed.activeSelf);
        Assert.False(painter.Btn_PenColor.activeSelf);
        Assert.Equal("stop", painter.image_btn_play.overrideSprite.name);
        Run("wait 0.15");
        Assert.Equal(1, CurrentIndex);
        Run("wait 0.12");
        Assert.Equal(2, CurrentIndex);
        Run("wait 0.12");
        Assert.Equal(0, CurrentIndex);
        Assert.Single(Pages, p => p.page.activeSelf);
        // Stopping returns to page 0, and the page does not change during the next 0.2 s.
        Run("click Btn_Play", "wait 0.2");
        Assert.Equal(0, CurrentIndex);
        Assert.Equal(State.stop, GameState.state);
        Assert.True(painter.Btn_PenColor.activeSelf);
        Assert.False(painter.Btn_PlaySpeed.activeSelf);
        Assert.Equal("play", painter.image_btn_play.overrideSprite.name);
    }

    [Fact]
    public void RecordTogglesItsLabel()
    {
        Run("click Btn_Rec");
        Assert.Equal("停止", painter.Text_Btn_Rec.text);
        Run("click Btn_Rec");
        Assert.Equal("录制", painter.Text_Btn_Rec.text);
    }

    [Fact]
    public void CommandPoolUndoesInReverseAndRegisterClearsRedo()
    {
        // Trace: a and b are registered, then Undo runs b, Undo runs a, and the third Undo has
        // nothing left. Redo runs a again. Registering c drops the redo entry for b, so the last
        // Redo does nothing, and the list ends as undo b, undo a, redo a.
        var done = new List<string>();
        var pool = new CommandPool();
        pool.Register(new AddLineCommand(() => done.Add("redo a"), () => done.Add("undo a")));
        pool.Register(new PasteCommand(() => done.Add("redo b"), () => done.Add("undo b")));
        pool.Undo();
        pool.Undo();
        pool.Undo();
        pool.Redo();
        pool.Register(new AddLineCommand(() => done.Add("redo c"), () => done.Add("undo c")));
        pool.Redo();
        Assert.Equal(new[] { "undo b", "undo a", "redo a" }, done);
    }
}
