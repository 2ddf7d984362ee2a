/*
 * Keeps four need bars as saved second-count timestamps: a bar is full when its stamp equals now
 * and empty once spendSeconds have passed. Values are recomputed every physics step, drawn as
 * circle fills and colour sprites, and raised by moving a stamp forward. The first run seeds
 * random stamps and starter food.
 */
using UnityEngine.UI;
using System;
using UnityEngine;

public class ValuesController : MonoBehaviour {
    // Круги шкал
    public Image[] circleFills;
    // Кружки для смены цвета
    public Image[] colorCircles;
    // Цветовые вариации кружка
    public Sprite[] colorSprites;

    // Затраты игрока
    [Range(1000, 5000)]
    public int[] spendSeconds;

    [HideInInspector]
    public float[] values;

    private int[] timestampes;

    void Start() {
        values = new float[4];
        timestampes = new int[4];

        if(!PlayerPrefs.HasKey("Already")) {
            // Stamps are placed between a sixth of spendSeconds and the full span in the past, so
            // bars start between about 83% full and empty.
            SetRandomTimeStamps();
            PlayerPrefs.SetInt("Already", 1);

            Product[] candies = Windows.GetWindow<WindowShop>().Products(ProductType.Food);
            // This needs at least three food products in the shop list.
            SaveManager.AddFoodItem(candies[0].name, 4);
            SaveManager.AddFoodItem(candies[1].name, 3);
            SaveManager.AddFoodItem(candies[2].name, 2);
        }
        LoadTimestampes();
        UpdateValues();
    }

    public void AddPoints(ActionType action, int points) {
        // Moving the stamp forward by points seconds shortens the elapsed time; for example, 360
        // with a 3600 s span raises the bar by 10.
        timestampes[(int)action] += points;
        SaveTimeStamps();
    }

    void FixedUpdate() {
        UpdateValues();
    }

    // Записываем рандомные timestampы для старта игры
    void SetRandomTimeStamps() {
        for(var i = 0; i < 4; i++) {
            PlayerPrefs.SetInt("Timestamp" + i, ConvertToToTimestamp(DateTime.Now) - UnityEngine.Random.Range(spendSeconds[i] / 6, spendSeconds[i]));
        }
    }

    // Записываем timestamp-ы текущего времени
    void ResetAllTimestamps() {
        for(var i = 0; i < 4; i++) {
            PlayerPrefs.SetInt("Timestamp" + i, ConvertToToTimestamp(DateTime.Now));
        }
    }

    // Сохраняем таймштампы
    void SaveTimeStamps() {
        for(var i = 0; i < 4; i++) {
            PlayerPrefs.SetInt("Timestamp" + i, timestampes[i]);
        }
    }

    // Загружаем тайм-штампы
    void LoadTimestampes() {
        for(var i = 0; i < 4; i++) {
            timestampes[i] = PlayerPrefs.GetInt("Timestamp" + i);

            // A stamp of 0 means none was saved, so the bar starts full at the current time.
            if(timestampes[i] == 0) {
                timestampes[i] = ConvertToToTimestamp(DateTime.Now);
                PlayerPrefs.SetInt("Timestamp" + i, timestampes[i]);

                Debug.LogWarning("Save timestamp: " + timestampes[i]);
            }
        }
    }

    // Обновляем значения шкал
    private void UpdateValues() {
        for(var i = 0; i < 4; i++) {
            var timeStamp = ConvertToToTimestamp(DateTime.Now) - timestampes[i];

            // Stamps older than the span are pulled forward, so later additions start from an
            // empty bar rather than a deeper deficit.
            if(timeStamp > spendSeconds[i]) {
                timestampes[i] = ConvertToToTimestamp(DateTime.Now) - spendSeconds[i];
            }

            // With a span of 3600 and 900 s elapsed, (3600 - 900) / 3600 * 100 = 75, which picks
            // colorSprites[0] and a fill of 0.25.
            values[i] = ((float)spendSeconds[i] - timeStamp) / spendSeconds[i] * 100;

            // Меньше 5% - обнуляем до 0, больше 100% - ограничиваем 100
            values[i] = values[i] < 5 ? 0 : values[i] > 100 ? 100 : values[i];

            colorCircles[i].sprite = values[i] < 25 ? colorSprites[2] : values[i] < 60 ? colorSprites[1] : colorSprites[0];
        }
        UpdateSizes();
    }

    // Обновляем размеры кругов
    private void UpdateSizes() {
        for(var i = 0; i < 4; i++) {
            circleFills[i].fillAmount = 1.0f - values[i] / 100;
        }
    }

    private int ConvertToToTimestamp(DateTime value) {
        // ToLocalTime shifts the epoch into local time to match DateTime.Now, giving whole seconds
        // since the Unix epoch.
        var elapsedTime = value - new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
        return (int)elapsedTime.TotalSeconds;
    }
}
