/*
 * Drives the painter through saving, listing, loading and deleting drawings, then checks both the
 * files in the per-test data folder and the scene state. Helpers draw strokes over two pages, find
 * the single new .save file that a save produced, and reduce each line to text made of its points,
 * colours and widths, so pages can be compared before and after a load. Each test starts from an
 * empty folder, so counts of files and list items match the saves made in that test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : SceneTest
{
    /// <summary>
    /// Path of the file that lists the saves; one test replaces its content with a different
    /// serialized type.
    /// </summary>
    private string ListPath => Path.Combine(dataPath, GameInfo.GetLatestSaveFileListFileName());

    private Transform Items => painter.Win_open.transform.Find("Content");

    /// <summary>
    /// Names of the open window's child items, in child order; the tests expect these to equal the
    /// save file names.
    /// </summary>
    private IEnumerable<string> ItemNames => Enumerable.Range(0, Items.childCount).Select(i => Items.GetChild(i).gameObject.name);

    /// <summary>
    /// Draws one stroke, clicks Btn_Insert and scrolls, then draws two strokes; after loading, the
    /// current page index is 1.
    /// </summary>
    private void DrawTwoPages()
    {
        Stroke(100, 100, 200, 200, 300, 300, 400, 400);
        Run("click Btn_Insert", "scroll 1");
        Stroke(100, 500, 200, 600, 300, 700);
        Stroke(900, 900, 800, 800, 700, 700, 600, 600, 500, 500);
    }

    /// <summary>Saves and runs the frame that sees the thumbnail.</summary>
    private string Save()
    {
        // Listing the files before the click lets the new one be found by set difference; Single
        // throws if zero or several new files appeared.
        string[] before = Directory.GetFiles(dataPath, "*.save");
        Run("click Btn_Save", "up");
        return Path.GetFileName(Directory.GetFiles(dataPath, "*.save").Except(before).Single());
    }

    private static string Describe(GameObject obj)
    {
        LineRenderer line = Line(obj);
        // The R format writes floats so they round-trip, so any drift in position after a load
        // shows up as a text difference.
        IEnumerable<string> points = Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)).Select(p => $"{p.x:R} {p.y:R} {p.z:R}");
        return string.Join(";", points) + $"|{line.startColor}|{line.endColor}|{line.startWidth:R}|{line.endWidth:R}";
    }

    [Fact]
    public void SaveWritesTheFilesAndResetsTheScene()
    {
        DrawTwoPages();
        Run("click Btn_Save");
        // At this point only the .save exists; the .png is checked after the up runs a frame.
        string save = Directory.GetFiles(dataPath, "Save*.save").Single();
        Assert.True(File.Exists(ListPath));
        Assert.Equal(State.save, GameState.state);
        Run("up");
        Assert.True(File.Exists(Path.ChangeExtension(save, ".png")));
        Assert.Single(Pages);
        Assert.Empty(Current.lines);
        Assert.Equal(LocalizationManager.GetInstance.GetValue("saved"), painter.uimanager.toast.text);
        Assert.True(painter.uiCanHideContainer.activeSelf);
        // A second save in the same second keeps the first one and gets its own thumbnail.
        Save();
        Assert.Equal(2, Directory.GetFiles(dataPath, "Save*.save").Length);
        Assert.Equal(2, Directory.GetFiles(dataPath, "Save*.png").Length);
        // The state is back to stop after the frame, and the ad message is logged only once across
        // both saves.
        Assert.Equal(State.stop, GameState.state);
        Assert.Single(Regex.Matches(log.ToString(), "Interstitial ad shown"));
    }

    [Fact]
    public void OpenListsEverySave()
    {
        // With no saves, opening logs a message and leaves the window closed.
        Run("click Btn_Open");
        Assert.Contains("No game saved!", log.ToString());
        Assert.False(painter.Win_open.activeSelf);
        string save = Save();
        Run("click Btn_Open", "click Btn_Open");
        Assert.True(painter.Win_open.activeSelf);
        Assert.Equal(new[] { save }, ItemNames);
        GameObject item = Items.GetChild(0).gameObject;
        Assert.Equal(Path.ChangeExtension(save, ".png"), item.GetComponent<RawImage>().texture.name);
        // The thumbnail texture is as tall as the screen.
        Assert.Equal(Screen.height, item.GetComponent<RawImage>().texture.height);
    }

    [Fact]
    public void LoadRebuildsEveryPageWithTheSameLines()
    {
        DrawTwoPages();
        List<List<string>> drawn = Pages.Select(p => p.lines.Select(Describe).ToList()).ToList();
        string save = Save();
        // Each item is named after its save file, so clicking that name loads the file.
        Run("click Btn_Open", "click " + save);
        Assert.Equal(drawn, Pages.Select(p => p.lines.Select(Describe).ToList()));
        // Loading makes the last page current, while page 0 stays active and sits at
        // GameInfo.LastPageOffset.
        Assert.Equal(1, CurrentIndex);
        Assert.True(Pages[0].page.activeSelf);
        Assert.Equal(GameInfo.LastPageOffset, Pages[0].page.transform.position);
        Assert.False(painter.Win_open.activeSelf);
    }

    [Fact]
    public void DeleteRemovesTheFilesTheListEntryAndTheItem()
    {
        string first = Save();
        string second = Save();
        // Btn_Delete is a child of the item, so it is addressed by path under the item's name.
        Run("click Btn_Open", $"click {first}/Btn_Delete");
        Assert.False(File.Exists(Path.Combine(dataPath, first)));
        Assert.False(File.Exists(Path.Combine(dataPath, Path.ChangeExtension(first, ".png"))));
        Assert.Equal(new[] { second }, ItemNames);
        // Reopening rebuilds the items from the list file, which shows the entry was removed from
        // the file and not only from the scene.
        Run("click Btn_Open");
        Assert.Equal(new[] { second }, ItemNames);
    }

    [Fact]
    public void SaveListWithAForeignTypeIsRefused()
    {
        // A Hashtable serialized into the list file must make opening throw SerializationException
        // instead of loading it.
        using (FileStream file = File.Create(ListPath))
        {
            new BinaryFormatter().Serialize(file, new System.Collections.Hashtable());
        }
        Assert.Throws<SerializationException>(() => Run("click Btn_Open"));
    }
}
