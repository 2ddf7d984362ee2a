/*
 * Promo code screen. An empty entry is rejected, one fixed code toggles admin mode on the device,
 * and any other code is lowercased and sent to the server's checkPromo script together with the
 * player's name. The server replies either notFound or a prize string starting with "get".
 * GetPrize uses that string to add coins or points, remove ads, show a message, grant a cloth or
 * background, or unlock every non-exclusive product. PlayerPrefs records each checked code as
 * USED, so most codes pay out only once per device.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Linq;
using System;

public class WindowPromoCode : GUIWindow
{
    public GameObject checkButton,checkingButton;

    public InputField input;

    public Text statusText;
    
    public void CheckPromoCode()
    {
        if(input.text == string.Empty)
        {
            Windows.GetWindow<WindowDialog>().OpenInfo("Введите промо-код!");
            return;
        }
        // This code never reaches the server: it flips SaveManager.adminMode and shows or hides
        // the chat admin buttons right away.
        if (input.text == "ADMIN_CODE_PLACEHOLDER")
        {
            SaveManager.adminMode = !SaveManager.adminMode;
            Windows.GetWindow<WindowChat>().adminButtons.SetActive(SaveManager.adminMode);
            Windows.GetWindow<WindowDialog>().OpenInfo("Admin mode : " + SaveManager.adminMode);
            input.text = string.Empty;
            return;
        }

        StartCoroutine(ICheckPromoCode());
    }

    IEnumerator ICheckPromoCode()
    {
        // The anonymous fallback name here is in Latin letters, unlike the one in the chat.
        string nickName = Social.localUser.authenticated ? Social.localUser.userName : "anonimus";


        // Lowercasing makes both the server lookup and the PlayerPrefs key ignore case; for
        // example, "Promo1" and "PROMO1" both use "promo1".
        string promoCode = input.text.ToLower();

        string url = string.Format(WWWHelper.GameURL + "PromoCodes/checkPromo.php?promoCode={0}&nickName={1}", WWW.EscapeURL(promoCode), WWW.EscapeURL(nickName));

        WWW result = new WWW(url);
        // Swapping the buttons prevents a second check while this one waits.
        checkButton.SetActive(false);
        checkingButton.SetActive(true);

        yield return result;

        checkButton.SetActive(true);
        checkingButton.SetActive(false);


        // On a network error only the status text changes; the input stays and the code is not
        // marked.
        if (result.error != null)
        {
            statusText.text = "Ошибка проверки кода";
        }
        else
        {
            if (result.text == "notFound")
            {
                statusText.text = "Промо-код \"" + input.text + "\" не существует или уже был использован.";
            }
            else
            {
                // The device check uses the lowercased code as the key; codes containing mssg_ or
                // adsremove skip it and can be redeemed again.
                if (PlayerPrefs.GetString(promoCode) == "USED" && !promoCode.Contains("mssg_")
                    && !promoCode.Contains("adsremove"))
                {
                    statusText.text = "Промо-код \"" + input.text + "\" уже был использован на этом устройстве.";
                    
                }
                else
                {
                    GetPrize(result.text);
                }
                
            }

            // Every reply without a network error clears the input and marks the code USED,
            // whichever branch ran above.
            input.text = string.Empty;
            PlayerPrefs.SetString(promoCode, "USED");
        }
    }

    /// <summary>
    /// Only the "get" prefix is matched case-insensitively; the remainder keeps its case, so the
    /// prefixes below must match exactly. For example, "getcoins_50" gives prize "coins_50" and
    /// adds 50 coins. A reply without "get" grants nothing, and a count that is not a number makes
    /// int.Parse throw.
    /// </summary>
    void GetPrize(string prizeText)
    {
        if (prizeText.ToLower().StartsWith("get"))
        {
            string prize = prizeText.Substring("get".Length);

            if (prize.StartsWith("coins_"))
            {
                int count = int.Parse(prize.Substring("coins_".Length));
                SaveManager.coinsCount += count;
                Windows.GetWindow<WindowDialog>().OpenInfo("Добавлено " + count + " монет.");
                SoundManager.Instance.Coin();
                MainController.Instance.UpdateCoinsCount();
            }
            else if (prize.StartsWith("points_"))
            {
                int count = int.Parse(prize.Substring("points_".Length));
                SaveManager.levelPoints += count;
                Windows.GetWindow<WindowDialog>().OpenInfo("Добавлено " + count + " очков опыта.");
                MainController.Instance.UpdateLevelPoints();
                // Unpauses the game after granting points.
                Time.timeScale = 1f;
            }
            else if (prize.StartsWith("adsRemove") )
            {
                Windows.GetWindow<WindowDialog>().OpenInfo("Реклама удалена!");

                SaveManager.adsRemoved = true;
            }
            else if (prize.StartsWith("mssg_"))
            {
                // Shows the text after the prefix as is; for example, "getmssg_Hello" shows
                // "Hello".
                string mssg = prize.Substring("mssg_".Length);
                Windows.GetWindow<WindowDialog>().OpenInfo(mssg);
            }
            else if(prize.StartsWith("clothes_"))
            {
                string cloth = prize.Substring("clothes_".Length);
                // Records the item as bought, then rebuilds the shop page so it shows up there.
                SaveManager.BuyProduct(ProductType.Cloth,cloth);
                Windows.GetWindow<WindowDialog>().OpenInfo("Добавлена одежда: \n" + cloth);

                Windows.GetWindow<WindowShop>().Page(ProductType.Cloth).InitProducts();
            }
            else if (prize.StartsWith("background_"))
            {
                string background = prize.Substring("background_".Length);
                SaveManager.BuyProduct(ProductType.Background, background);
                Windows.GetWindow<WindowDialog>().OpenInfo("Добавлен фон: \n" + background);
                Windows.GetWindow<WindowShop>().Page(ProductType.Background).InitProducts();
            }
            else if (prize.StartsWith("OPEN_ALL"))
            {
                // Every non-exclusive cloth and background is recorded as bought; exclusive
                // products stay locked.
                foreach (Product clothProd in Windows.GetWindow<WindowShop>().Products(ProductType.Cloth))
                {
                    if (!clothProd.exclusive) { SaveManager.BuyProduct(clothProd.type, clothProd.name); }
                }
                foreach (Product backProd in Windows.GetWindow<WindowShop>().Products(ProductType.Background))
                {
                    if (!backProd.exclusive) { SaveManager.BuyProduct(backProd.type, backProd.name); }
                }
                Windows.GetWindow<WindowDialog>().OpenInfo("Открыта вся одежда и фоны");
                Windows.GetWindow<WindowShop>().Page(ProductType.Cloth).InitProducts();
                Windows.GetWindow<WindowShop>().Page(ProductType.Background).InitProducts();
            }
            else
            {
                // Any other prize string is shown as an unknown code, with advice to update the
                // game.
                Windows.GetWindow<WindowDialog>().OpenInfo("Ошибка кода. Попробуйте обновить версию игры.");
            }
        }
    }

    /// <summary>
    /// During the Fap action the bear is restored with Vector3.down and Vector3.one, matching what
    /// the gameplay screen reset on the way out.
    /// </summary>
    public void _BackToSettings_()
    {
        Windows.GetWindow<WindowSettings>().Open();


        if (MainController.Instance.CurrentAction == ActionType.Fap)
        {

            MainController.Instance.SetBearT(Vector3.down, Vector3.one);
        }

        Close();
    }
}
