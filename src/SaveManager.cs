/*
 * Static wrapper over PlayerPrefs that exposes each saved setting as a property. Ints and floats
 * read 0 when missing, and bools are stored as 1 or 0 with a default per property. Product, cloth
 * and food keys are built from a prefix plus the given name.
 */
using UnityEngine;

public class SaveManager {
    public static int coinsCount {
        get { return GetInt("coinsCount"); }
        set { SetInt("coinsCount", value); }
    }

    public static int prevLevel {
        get { return GetInt("prevLevel"); }
        set { SetInt("prevLevel", value); }
    }

    public static int coinsAdsWatched {
        get { return GetInt("coinsAdsWatched"); }
        set { SetInt("coinsAdsWatched", value); }
    }

    public static float levelPoints {
        get { return GetFloat("levelPoints"); }
        set {
            // Saving points also refreshes the level UI when a MainController exists, which can
            // trigger the level-up reward.
            SetFloat("levelPoints", value);
            if(MainController.Instance) {
                MainController.Instance.UpdateLevelPoints();
            }
        }
    }

    // Проигрываем ли музыку игры
    public static bool musicOn {
        // Defaults to true when never saved, so music plays on the first launch.
        get { return GetBool("musicOn", true); }
        set { SetBool("musicOn", value); }
    }

    // Проигрываем ли звуки игры
    public static bool soundsOn {
        get { return GetBool("soundsOn", true); }
        set { SetBool("soundsOn", value); }
    }

    public static bool vkAuthed {
        get { return GetBool("vkAuthed", false); }
        set { SetBool("vkAuthed", value); }
    }

    public static bool gameRated {
        get { return GetBool("gameRated", false); }
        set { SetBool("gameRated", value); }
    }

    public static bool adminMode {
        // Stored under the key "chatAdmin", not the property name; changing that key would drop
        // saved values.
        get { return GetBool("chatAdmin", false); }
        set { SetBool("chatAdmin", value); }
    }

    public static bool authTried {
        get { return GetBool("authTried", false); }
        set { SetBool("authTried", value); }
    }

    public static bool adsRemoved {
        get { return GetBool("adsRemoved", false); }
        set { SetBool("adsRemoved", value); }
    }

    public static bool authSuccess {
        get { return GetBool("authSuccess", false); }
        set { SetBool("authSuccess", value); }
    }

    public static bool publicOpened {
        get { return GetBool("publicOpened", false); }
        set { SetBool("publicOpened", value); }
    }

    public static bool newGameWatched {
        get { return GetBool("newGameWatched", false); }
        set { SetBool("newGameWatched", value); }
    }

    public static bool leaderboardShown {
        get { return GetBool("leaderboardShown", false); }
        set { SetBool("leaderboardShown", value); }
    }

    public static bool IsProductBought(ProductType prodType, string prodName) {
        // The key is "is", the lowercased enum name, "bought" and the product name, for example
        // ProductType.Food with "cake" gives "isfoodboughtcake"; the setter and the check must
        // build it the same way.
        return PlayerPrefs.GetInt($"is{prodType.ToString().ToLower()}bought{prodName}") == 1;
    }

    public static void BuyProduct(ProductType prodType, string prodName) {
        PlayerPrefs.SetInt($"is{prodType.ToString().ToLower()}bought{prodName}", 1);
    }

    public static string SelectedBackground {
        get { return PlayerPrefs.GetString("selectedBackground"); }
        set { PlayerPrefs.SetString("selectedBackground", value); }
    }

    public static string GetAppliedCloth(ClothType type) {
        // The key joins "applied" and the enum name, so one cloth is saved per type.
        return PlayerPrefs.GetString("applied" + type);
    }

    public static void ApplyCloth(ClothType type, string clothName) {
        PlayerPrefs.SetString("applied" + type, clothName);
    }

    public static int GetFoodItemCount(string candyName) {
        return PlayerPrefs.GetInt("CandyCount" + candyName);
    }

    public static void RemoveFoodItem(string candyName) {
        // Reads the current count and writes it back one lower; a missing key counts as 0.
        PlayerPrefs.SetInt("CandyCount" + candyName, GetFoodItemCount(candyName) - 1);
    }

    public static void AddFoodItem(string candyName, int count = 1) {
        // Adds count, default 1, to the stored amount, starting from 0 for a name not seen before.
        PlayerPrefs.SetInt("CandyCount" + candyName, GetFoodItemCount(candyName) + count);
    }

    static void SetInt(string key, int val) {
        PlayerPrefs.SetInt(key, val);
    }

    static void SetFloat(string key, float val) {
        PlayerPrefs.SetFloat(key, val);
    }

    static void SetBool(string key, bool val) {
        PlayerPrefs.SetInt(key, val ? 1 : 0);
    }

    static int GetInt(string key) {
        return PlayerPrefs.GetInt(key);
    }

    static float GetFloat(string key) {
        return PlayerPrefs.GetFloat(key);
    }

    static bool GetBool(string key, bool firstTrue = false) {
        // HasKey separates "never saved" from a stored 0, so firstTrue applies only to missing
        // keys; any stored value other than 1 reads as false.
        return PlayerPrefs.HasKey(key)
            ? PlayerPrefs.GetInt(key) == 1 ? true : false
            : firstTrue ? true : false;
    }
}
