/*
 * Central scene controller, reachable through the static Instance. It holds the emotion, eyes and
 * values controllers, switches action objects, reacts to touches on body zones, and drives
 * blinking, dirt alpha and the coin and level UI. The level is derived from saved points, and
 * SaveManager's levelPoints setter calls back into UpdateLevelPoints, which pays coins on each
 * level rise.
 */
using UnityEngine.UI;
using System;
using UnityEngine;

public class MainController : MonoBehaviour {
    public static MainController Instance;
    /// <summary>
    /// Level 2 needs more than 100 points, and each next step costs 1.3 times the last. For
    /// example, 250 points give 250-100=150, then 150-130=20, which is level 3.
    /// </summary>
    public static int GetLevel {
        get {
            float step = 100f; int curLevel = 1;
            float lp = SaveManager.levelPoints;

            // The loop stops after at most 1000 steps; when points equal the step exactly, the
            // strict comparison keeps the lower level.
            for(int i = 0; i < 1000; i++) {
                if(step < lp) {
                    lp -= step;
                    step *= 1.3f;
                    curLevel++;
                } else {
                    break;
                }
            }

            return curLevel;
        }
    }

    [Header("Controllers")]
    public EmotionController emoController;
    public EyesController eyesController;
    public ValuesController valuesController;

    public SpriteRenderer[] dirts;

    [Header("Properties")]
    public GameObject[] actionsObjects;

    public AudioClip[] clips;

    public GameObject bearCollider;
    public GameObject gamesButtons;

    public Transform bearTransform;

    public Text coinsText;

    public ActionType CurrentAction;

    public Text levelText;
    public Text levelPointsText;
    public Image levelCircle;

    [HideInInspector]
    public int prevLevel;

    void Awake() {
        // Runs ten seconds after load and opens the new-game window only once, because the flag is
        // saved.
        Invoke("CheckNewGame", 10f);
        Instance = this;

        Blink();

        Time.timeScale = 1;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
    }

    void CheckNewGame() {
        if(!SaveManager.newGameWatched) {
            SaveManager.newGameWatched = true;
            Windows.GetWindow<WindowNewGame>().Open();
        }
    }

    void Start() {
        UpdateCoinsCount();
        UpdateLevelPoints();
        Windows.GetWindow<WindowShop>().UpdateClothes();
        Windows.GetWindow<WindowShop>().UpdateBackground();
    }

    /// <summary>
    /// Blinks only from EyesType.Simple, by switching to EyesType.Lock for 0.1 s under the timed
    /// lock; the integer Random.Range gives a gap of 2 to 5 seconds.
    /// </summary>
    void Blink() {
        if(eyesController.currentType == EyesType.Simple) {
            eyesController.SetEyes(EyesType.Lock, 0.1f);
        }

        Invoke("Blink", UnityEngine.Random.Range(2, 6));
    }

    void FixedUpdate() {
        UpdateDirt();
    }

    // Обновить грязь
    void UpdateDirt() {
        for(var i = 0; i < dirts.Length; i++) {
            // Alpha is ((4 - i) * 22 - value) / 20; at a second value of 50 this gives 1.9, 0.8,
            // -0.3 and -1.4, so only layers 0 and 1 show, and more layers appear as the value
            // falls.
            dirts[i].color = new Color(1f, 1f, 1f, ((4 - i) * 22f - valuesController.values[1]) / 20f);
        }
    }

    public void SetBearT(Vector3 position, Vector3 scale) {
        bearTransform.localPosition = position;
        bearTransform.localScale = scale;
    }

    public void AddCoins(int extraCoins) {
        SaveManager.coinsCount += extraCoins;

        UpdateCoinsCount();
    }

    public void UpdateCoinsCount() {
        coinsText.text = SaveManager.coinsCount.ToString();
        Windows.GetWindow<WindowShop>().UpdateCoinsCount();
    }

    public void UpdateLevelPoints() {
        float step = 100f; int curLevel = 1;
        float lp = SaveManager.levelPoints;

        // This uses the same stepping as GetLevel with a 100-step cap; afterwards lp is the
        // progress into the current level and step is its size, so 50 points give level 1 and a
        // half-filled circle.
        for(int i = 0; i < 100; i++) {
            if(step < lp) {
                lp -= step;
                step *= 1.3f;
                curLevel++;
            } else {
                break;
            }
        }

        // prevLevel is 0 on the first call, so loading a save gives no reward; a rise pays level ×
        // 100 coins, for example 300 on reaching level 3, and pauses time until the dialog closes.
        if(curLevel > prevLevel && prevLevel > 0) {
            SoundManager.Instance.Congrat();
            var money = curLevel * 100;
            Windows.GetWindow<WindowDialog>().OpenInfo("Ураааа, Ты достиг " + curLevel + " уровня! Держи " + money + " монет за старания :)", () => {
                Time.timeScale = 1;
                SoundManager.Instance.MusicVolume();
            });
            Time.timeScale = 0;

            SaveManager.coinsCount += money;
            UpdateCoinsCount();
        }

        // Storing the level here means a second call for the same points, as after FoodObject sets
        // levelPoints, does not pay the reward again.
        prevLevel = curLevel;
        levelText.text = curLevel.ToString();
        levelPointsText.text = ((int)SaveManager.levelPoints).ToString();

        levelCircle.fillAmount = (1f / step) * lp;
    }

    // Выбираем очередное действие
    public void SetActiveAction(ActionType action, bool force = false) {
        CurrentAction = action;

        // Если смайл - показываем кнопки с играми
        if(action == ActionType.Smile && !force) {
            gamesButtons.SetActive(!gamesButtons.activeSelf);
            return;
        }

        // Включаем объект соответствующего действия, отлючаем другие
        for(var i = 0; i < actionsObjects.Length; i++) {
            actionsObjects[i].SetActive(i == (int)action);
        }

        // Every action except Sleep resets the eyes to Simple, which has no effect while a timed
        // eye lock is active.
        if(action != ActionType.Sleep) {
            Instance.eyesController.SetEyes(EyesType.Simple);
        }
    }

    // Выбираем игру
    public void ChooseGame(int gameNum) {
        CurrentAction = ActionType.Smile;

        for(var i = 0; i < actionsObjects.Length; i++) {
            actionsObjects[i].SetActive(i == (int)CurrentAction);
        }
    }

    // Касание к зонам (внешним)
    public void TouchToZone(TouchZoneType type) {
        // Each zone's timed emotion or eye state reverts on its own; Hand and Foot do nothing, and
        // clips needs entries at indexes 2 and 5.
        switch(type) {
            case TouchZoneType.Puzo:
                emoController.SetEmotion(EmotionType.Wow, 0.3f);
                break;
            case TouchZoneType.Mouth:
                emoController.SetEmotion(EmotionType.Smile3, 0.3f);
                break;
            case TouchZoneType.Eye:
                eyesController.SetEyes(EyesType.Lock, 0.5f);
                SoundManager.Instance.Say(clips[2]);
                break;
            case TouchZoneType.Hand:
                break;
            case TouchZoneType.Foot:
                break;
            case TouchZoneType.Fap:
                emoController.SetEmotion(EmotionType.Smile2, 0.5f);
                eyesController.MoveEyes("up");
                SoundManager.Instance.Say(clips[5]);
                break;
        }
    }


}
