using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The open window: one item a saved drawing, named by its file and showing its thumbnail.
/// Clicking an item loads the drawing; the item's Btn_Delete deletes it and removes the item.
/// </summary>
public class WinOpen : MonoBehaviour
{
    public GameObject item;     // prefab: Button and RawImage, with a child Btn_Delete
    public Transform content;
    public Painter painter;

    private readonly List<GameObject> items = new List<GameObject>();

    public void ClearItem()
    {
        foreach (GameObject obj in items)
        {
            Destroy(obj);
        }
        items.Clear();
    }

    public void AddItem(FileInfo fileInfo)
    {
        GameObject obj = Instantiate(item, content);
        obj.name = fileInfo.fileName;

        string picPath = Application.persistentDataPath + "/" + fileInfo.picName;
        if (File.Exists(picPath))
        {
            Texture2D thumbnail = new Texture2D(2, 2);
            thumbnail.name = fileInfo.picName;
            thumbnail.LoadImage(File.ReadAllBytes(picPath));
            obj.GetComponent<RawImage>().texture = thumbnail;
        }

        obj.GetComponent<Button>().onClick.AddListener(() => painter.LoadSaveFile(fileInfo.fileName));
        obj.transform.Find("Btn_Delete").GetComponent<Button>().onClick.AddListener(() =>
        {
            painter.DeleteSaveFile(Path.GetFileNameWithoutExtension(fileInfo.fileName));
            items.Remove(obj);
            Destroy(obj);
        });
        items.Add(obj);
    }
}
