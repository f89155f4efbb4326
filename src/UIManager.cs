using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens and closes the windows, shows the message box and the toast, and switches the buttons
/// that share one slot of the tool bar.
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameObject[] windows;      // found by name; the message box is one of them
    public Text msgBoxText;
    public Text toast;
    public float toastSeconds = 1.5f;
    public GameObject[] slotButtons;  // Btn_PenColor, Btn_EraseSize, Btn_PlaySpeed

    private GameObject lastBtn;

    /// <summary>
    /// A dialog that stays open until its OK button closes it.
    /// </summary>
    public void MsgBox(string msg)
    {
        msgBoxText.text = msg;
        ShowWindow("MsgBox");
    }

    /// <summary>
    /// A toast that closes by itself after toastSeconds.
    /// </summary>
    public void ShowMsg(string msg)
    {
        toast.text = msg;
        toast.gameObject.SetActive(true);
        CancelInvoke("CloseMsg");
        Invoke("CloseMsg", toastSeconds);
    }

    private void CloseMsg()
    {
        toast.gameObject.SetActive(false);
    }

    public bool MsgIsClosed()
    {
        return !toast.gameObject.activeSelf;
    }

    public void ShowWindow(string name)
    {
        foreach (GameObject window in windows)
        {
            if (window.name == name)
            {
                window.SetActive(true);
            }
        }
    }

    public void CloseAllWindow()
    {
        foreach (GameObject window in windows)
        {
            window.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the named slot button and remembers the one it hid, which ShowLastBtn brings back.
    /// </summary>
    public void ShowBtn(string name)
    {
        foreach (GameObject btn in slotButtons)
        {
            if (btn.activeSelf && btn.name != name)
            {
                lastBtn = btn;
            }
            btn.SetActive(btn.name == name);
        }
    }

    public void ShowLastBtn()
    {
        foreach (GameObject btn in slotButtons)
        {
            btn.SetActive(btn == lastBtn);
        }
    }
}
