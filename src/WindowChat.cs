/*
 * Chat screen that polls a server for messages and posts new ones through HTTP GET requests built
 * on WWWHelper.GameURL. Update counts up timer and starts IRefreshMessages once it passes
 * updateDelay. A refresh sets timer to -5 while it waits and sets it back to 0 only when a
 * response arrives without a network error. ISendMessage posts the input text, then refreshes at
 * once and restarts the five-second send cooldown held in messageTimer. In admin mode, read from
 * SaveManager, messages carry a name, rank and colour, and extra buttons clear the history or ban
 * the user shown in currentUserText.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

public class WindowChat : GUIWindow
{
    public GameObject sendButton;
    public GameObject dotButton;
    public GameObject inputObject;
    public GameObject loginButton;
    
    public GameObject errorObject;
    public GameObject adminButtons;

    public GameObject[] pages;

    public InputField input;
    public Text chatText;
    public Text errorText;
    public Color adminColor;    

    private int fromLastMessage;
    /// <summary>
    /// timer drives polling against updateDelay; messageTimer counts seconds since the last send
    /// and enforces the five-second cooldown for non-admins.
    /// </summary>
    private float timer,messageTimer;

    public string adminName;
    private float outTimer;
    private bool refreshFailed;
    private int updateDelay = 2;
    private float timeOut = 3f;

    [Serializable]
    public class Message
    {
        public string nickName;
        public string text;
        public string status;
    }

    void Start()
    {
        // Starting at updateDelay makes the first Update pass the check, so the first refresh
        // happens at once; messageTimer at 5 allows an immediate first send.
        timer = updateDelay;
        messageTimer = 5f;
    }

    /// <summary>
    /// Each time the window is shown, the login button and the admin buttons are brought in line
    /// with the current state.
    /// </summary>
    void OnEnable()
    {
        UpdateLogin();
        adminButtons.SetActive(SaveManager.adminMode);
    }

    void UpdateLogin()
    {
        // The login button is visible only while the local user is not authenticated.
        loginButton.SetActive(!Social.localUser.authenticated);
    }

    public void _LogIn_()
    {
        // The callback refreshes the login button once Authenticate reports back.
        LeaderboardManager.Instance.Authenticate(() =>
        {
            UpdateLogin();
        });
    }

    /// <summary>
    /// Checks the sign-in state on every physics step, so the button also follows sign-ins that
    /// happen outside this window.
    /// </summary>
    void FixedUpdate()
    {
        UpdateLogin();
    }

    void Update()
    {
        timer += Time.deltaTime;
        messageTimer += Time.deltaTime;

        // With updateDelay 2, a refresh starts about two seconds after the previous one ended
        // successfully.
        if (timer > updateDelay)
        {
            // The negative value keeps a second refresh from starting while this one waits. If the
            // request times out or errors, counting resumes from -5, so the next try comes about 7
            // s after this one began.
            timer = -5f;
            StartCoroutine(IRefreshMessages());
        }
    }

    IEnumerator ISendMessage()
    {
        // Players who are not signed in post under a fixed anonymous name.
        string nickName = Social.localUser.authenticated ? Social.localUser.userName : "Аноним";
        string rank = "user";

        // Admin mode replaces both the rank and the shown name.
        if (SaveManager.adminMode)
        {
            rank = "admin";
            nickName = adminName;
        }

        // Characters outside StringToNormal's set are stripped before URL escaping; the colon is
        // not in that set, so names and texts reach the server without ':'.
        nickName = WWW.EscapeURL(StringToNormal(nickName));
        string message = WWW.EscapeURL(StringToNormal(input.text));

        string url = string.Format("{0}Chat/send.php?nickName={1}&message={2}&rank={3}", WWWHelper.GameURL, nickName ,message,rank);

        // Only admin messages carry a colour, sent as #RRGGBBAA from ColorToHex.
        if (SaveManager.adminMode)
        {
            url += "&color=" + WWW.EscapeURL(ColorToHex(adminColor));
        }

        WWW result = new WWW(url);

        // The send button is swapped for the dots indicator until the server replies, which
        // prevents a second send in the meantime.
        sendButton.SetActive(false);
        dotButton.SetActive(true);

        yield return result;

        // A reply of exactly "banned" means the server rejected this user; any other reply is
        // treated as sent.
        if (result.text == "banned")
        {
            Windows.GetWindow<WindowDialog>().OpenInfo("Вы заблокированы в этом чате.");
        }

        sendButton.SetActive(true);
        dotButton.SetActive(false);

        // After the reply, the input is cleared, the chat is refreshed immediately and the
        // five-second cooldown restarts.
        input.text = string.Empty;

        StartCoroutine(IRefreshMessages());
        messageTimer = 0f;
    }

    /// <summary>
    /// Builds #RRGGBBAA with two uppercase hex digits per channel. For example, opaque red
    /// Color32(255,0,0,255) gives #FF0000FF. A Color argument converts to Color32, which scales 0–1
    /// channels to 0–255.
    /// </summary>
    string ColorToHex(Color32 color)
    {
        string hex = "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
        return hex;
    }

    IEnumerator IRefreshMessages()
    {
        // The nickname sent with a refresh is the user name, or the anonymous name when not signed
        // in.
        string nickName = Social.localUser.authenticated ? Social.localUser.userName : "Аноним";

        // Admins, the editor and the name (ChatKeeper) send an empty nickname.
        if((SaveManager.adminMode ||  Application.isEditor || nickName == "(ChatKeeper)"))
        {
            nickName = string.Empty;
        }

        nickName = WWW.EscapeURL(StringToNormal(nickName));
        // Reset per refresh, so the timeout below measures only this request.
        outTimer = 0f;
        refreshFailed = false;

        // Application.platform is formatted by its enum name.
        WWW chatMessages = new WWW(string.Format(WWWHelper.GameURL + "Chat/getChat.php?nickName={0}&platform={1}",nickName,Application.platform));

        // The loop waits one frame at a time, adds the frame's deltaTime to outTimer and disposes
        // the request once more than timeOut (3 s) has passed.
        while (!chatMessages.isDone)
        {
            if (outTimer > timeOut)
            {
                refreshFailed = true;
                chatMessages.Dispose();
                break;
            }

            outTimer += Time.deltaTime;
            yield return null;
        }

        // A timed-out request shows the server-unreachable message and hides the send button.
        if (refreshFailed)
        {
            errorText.text = "Невозможно подключиться к серверу.";
            errorObject.SetActive(true);
            sendButton.SetActive(false);
        }
        else
        {
            // A request that finished with an error shows the no-connection message and also hides
            // sending.
            if (chatMessages.error != null)
            {
                errorText.text = "Нет подключения к интернету.";
                errorObject.SetActive(true);
                sendButton.SetActive(false);
            }
            else
            {
                // A reply starting with DISABLED turns the chat off: everything after the prefix
                // becomes the error text, the history is blanked and the input is hidden. For
                // example, "DISABLEDMaintenance" shows "Maintenance".
                if (chatMessages.text.StartsWith("DISABLED"))
                {
                    errorText.text = chatMessages.text.Substring("DISABLED".Length);
                    errorObject.SetActive(true);
                    chatText.text = string.Empty;
                    inputObject.SetActive(false);
                }
                else
                {
                    sendButton.SetActive(true);
                    errorObject.SetActive(false);
                    errorText.text = string.Empty;

                    // Lines may end with CRLF or LF; the whole history is rebuilt on each refresh
                    // rather than appended.
                    string[] mess = chatMessages.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                    chatText.text = string.Empty;

                    foreach (string str in mess)
                    {
                        // Lines of two characters or fewer, such as blank ones, are skipped.
                        if (str.Length > 2)
                        {
                            // Each line is read as nick:text:colour. For example,
                            // "Bob:hi:#FF0000FF" renders "<color=#FF0000FF>Bob:</color> hi".
                            string[] data = str.Split(':');

                            // Lines whose first field is "support" show only the text, in italics
                            // and the given colour, with no name.
                            if (data[0] == "support")
                            {
                                chatText.text += "\n\n" + string.Format("<i><color={2}>{1}</color></i>", data[0], data[1],data[2]);
                            }
                            else
                            {
                                chatText.text += "\n\n" + string.Format("<color={2}>{0}:</color> {1}", data[0], data[1],data[2]);
                            }
                        }
                    }
                    chatText.text += "\n";
                    // Typing is allowed only for signed-in users or inside the editor.
                    inputObject.SetActive(Social.localUser.authenticated || Application.isEditor);
                }

                // A response without a network error, whether it is DISABLED or a normal history,
                // restarts the polling interval from zero.
                timer = 0f;
            }
        }
    }

    public Text currentUserText;

    /// <summary>
    /// Sends whichever name currentUserText shows, as chosen through _GetUserFromList_.
    /// </summary>
    public void _BanCurrenUser_()
    {
        StartCoroutine(IBanUser( currentUserText.text));
    }

    List<string> realUsers;
    int currentIndex = 0;

    /// <summary>
    /// Moves through realUsers by dir and wraps at both ends. With 3 users, index 2 + 1 = 3 fails
    /// Count 3 &lt; 4 and goes to 0, while 0 - 1 = -1 goes to 2. The index changes even when the
    /// list is empty, but nothing is shown then.
    /// </summary>
    public void _GetUserFromList_(int dir)
    {
        currentIndex += dir;

        if (realUsers == null || realUsers.Count == 0)
        {
            return;
        }

        if (realUsers.Count < currentIndex + 1)
        {
            currentIndex = 0;
        }
        if (currentIndex < 0)
        {
            currentIndex = realUsers.Count - 1;
        }

        currentUserText.text = realUsers[currentIndex];
    }


    /// <summary>
    /// Activates only the page whose index matches; an index outside the array hides every page.
    /// </summary>
    public void _ChangePage_(int pageIndex)
    {
        for (int a = 0; a < pages.Length; a++) { pages[a].SetActive(a == pageIndex); }
    }

    public void _ClearChat_()
    {
        StartCoroutine(IClearChatFile());
    }

    /// <summary>
    /// The confirmation is shown once the request finishes, whatever the server replied.
    /// </summary>
    public IEnumerator IClearChatFile()
    {
        WWW chatMessages = new WWW(WWWHelper.GameURL + "Chat/clear.php");
        yield return chatMessages;

        Windows.GetWindow<WindowDialog>().OpenInfo("История очищена!");
    }


    public IEnumerator IBanUser(string userName)
    {
        string banURL = WWWHelper.GameURL + "Chat/banUser.php?nickName=" + WWW.EscapeURL(userName);
        WWW banRequest = new WWW(banURL);
        yield return banRequest;

        // The reply decides the message: "banned" means the user is now blocked, and any other
        // reply is shown as unblocked.
        if (banRequest.text == "banned")
        {
            Windows.GetWindow<WindowDialog>().OpenInfo("Пользователь " + userName + " заблокирован!");
        }
        else
        {
            Windows.GetWindow<WindowDialog>().OpenInfo("Пользователь " + userName + " разблокирован!");
        }
    }

    /// <summary>
    /// Removes every character except Latin letters, the Cyrillic range А-я plus ё, Ё, ї, Ї, і and
    /// І, digits, space and the punctuation - ! ? ; ) ( . ' ^ _ ,.
    /// </summary>
    string StringToNormal(string inputString)
    {
        System.Text.RegularExpressions.Regex regEx =  new System.Text.RegularExpressions.Regex("[^a-zA-ZА-я0-9 \\-!?;)(ёЁїЇіІ.'^_,]");
        return regEx.Replace(inputString, string.Empty);
    }

    /// <summary>
    /// Sending needs at least two characters in the input.
    /// </summary>
    public void _SendMessage_()
    {
        if (input.text.Length > 1)
        {
            // Non-admins get one message per five seconds; messageTimer is reset when a send
            // completes.
            if (messageTimer < 5f && !SaveManager.adminMode)
            {
                Windows.GetWindow<WindowDialog>().OpenInfo("Можно отправлять только одно сообщение в 5 сек.");
            }
            else
            {
                StartCoroutine(ISendMessage());
            }
        }
    }

    /// <summary>
    /// Re-enables the bear collider that WindowGameplay._OpenChat_ turned off.
    /// </summary>
    public void _BackToGameplay_()
    {
        Windows.GetWindow<WindowGameplay>().Open();
        MainController.Instance.bearCollider.SetActive(true);
        Close();
    }
}
