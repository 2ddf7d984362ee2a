/*
 * One shared dialog used either as an info box with an OK button or as a yes/no question; each
 * Open call overwrites the text and the stored callbacks. Every button sets Time.timeScale back to
 * 1, closes the window and then runs its callback, so a callback may open the dialog again.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowDialog : GUIWindow
{
    public GameObject yesBtn, noBtn, okBtn;

    public Text dialogText;

    System.Action actionYes,actionNo,actionOk;

    public void OpenInfo(string infoText,System.Action ok = null)
    {
        dialogText.text = infoText;
        actionOk = ok;
        yesBtn.SetActive(false);
        noBtn.SetActive(false);
        okBtn.SetActive(true);

        Open();
    }

    public void OpenQuestion( string questionText, System.Action yes ,System.Action no = null)
    {
        dialogText.text = questionText;
        actionYes = yes;
        actionNo = no;
        // Without a no callback, No just logs a warning and closes the window.
        if (actionNo == null)
        {
            actionNo = () =>
            {
                Debug.LogWarning("Close");
                Close();
            };

        }

        yesBtn.SetActive(true);
        noBtn.SetActive(true);
        okBtn.SetActive(false);

        Open();
    }

    public void _OK_()
    {
        Time.timeScale = 1f;
        Close();
        // Close runs before the callback, so a callback that opens a new question, as
        // WindowGameplay's rating prompt does, leaves the dialog visible.
        if (actionOk != null) { actionOk(); }
    }

    public void _YES_()
    {
        Time.timeScale = 1f;
        Close();
        if (actionYes != null) { actionYes(); }
    }

    public void _NO_()
    {
        Time.timeScale = 1f;
        Close();
        if (actionNo != null) { actionNo(); }
    }
}
