/*
 * Settings screen that toggles music and sounds in SaveManager, opens outside pages (store rating,
 * social page, email) and leads to the promo code window. Each toggle flips its saved flag,
 * redraws its button and tells SoundManager to apply the new state. Opening the window turns off
 * the bear collider. Going back reopens WindowGameplay and, during the Fap action, calls SetBearT
 * with Vector3.down and Vector3.one.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowSettings : GUIWindow {

    public Image musicButton, soundButton;

    public GameObject promoCodePage;

    private void OnEnable()
    {
        UpdateButtons();
        MainController.Instance.bearCollider.SetActive(false);
    }

    void UpdateButtons()
    {
        // A button is plain white when its setting is on and white at half alpha when it is off.
        musicButton.color = SaveManager.musicOn ? Color.white : new Color(1, 1, 1, 0.5f);
        soundButton.color = SaveManager.soundsOn ? Color.white : new Color(1, 1, 1, 0.5f);
    }

    public void MusicChange()
    {
        SaveManager.musicOn = !SaveManager.musicOn;
        UpdateButtons();

        SoundManager.Instance.UpdateStates();
    }

    public void SoundChange()
    {
        SaveManager.soundsOn = !SaveManager.soundsOn;
        UpdateButtons();

        SoundManager.Instance.UpdateStates();
    }
    
    public void _BackToGameplay_()
    {
        Windows.GetWindow<WindowGameplay>().Open();

        if (MainController.Instance.CurrentAction == ActionType.Fap)
        {
            MainController.Instance.SetBearT(Vector3.down , Vector3.one);
        }

        Close();

    }
    
    public void _Rate_()
    {
        Application.OpenURL("market://details?id=com.SomeDeveloper.MyValerka");
    }

    public void _OpenPromoCodePage_()
    {
        Windows.GetWindow<WindowPromoCode>().Open();
        Close();
    }

    int clickCount = 0;

    public void _OpenVkPage_()
    {
        clickCount++;

        // Every third press opens the page in the browser over https; other presses use the app's
        // vk: scheme. publicOpened is set either way.
        if (clickCount % 3 == 0)
        {
            Application.OpenURL("https://vk.com/public000000000");
        }
        else{
            Application.OpenURL("vk://vk.com/public000000000");
        }
        SaveManager.publicOpened = true;
    }

    public void _SendEmail_()
    {
        string email = "";
        // The subject carries the app version so replies can be told apart.
        string subject = MyEscapeURL(string.Format("Валерка [{0}]",Application.version));
        string body = MyEscapeURL("Привет...");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void _Quit_()
    {
        Application.Quit();
    }
}
