/*
 * Shows one emotion object at a time, chosen by enum index, and can hold a timed emotion that
 * blocks other changes until it reverts.
 */
using UnityEngine;

public class EmotionController : MonoBehaviour {
    // Объекты с эмоциями
    public GameObject[] emoObjects;

    public EmotionType prevEmotion;
    public EmotionType currentEmotion;

    bool lockEmo = false;

    // Установить эмоцию, можно с отложенным обратным включением предыдущей
    public void SetEmotion(EmotionType emoType, float time = 0) {
        // While a timed emotion is showing, every call is ignored, including untimed ones.
        if(lockEmo) {
            return;
        }

        prevEmotion = currentEmotion;
        currentEmotion = emoType;
        for(var i = 0; i < emoObjects.Length; i++) {
            emoObjects[i].SetActive(i == (int)emoType);
        }

        if(time > 0) {
            lockEmo = true;
            Invoke("BackToPrev", time);
        }
    }

    // Вернуться к предыдущей эмоции
    public void BackToPrev() {
        // The lock is cleared first, otherwise the SetEmotion call below would return early;
        // afterwards prevEmotion equals currentEmotion.
        lockEmo = false;
        currentEmotion = prevEmotion;
        SetEmotion(currentEmotion);
    }
}
