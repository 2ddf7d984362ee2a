/*
 * Switches eye objects the same way as the emotion switcher: one pair is active by enum index,
 * with an optional timed lock that reverts, plus animator triggers for eye movement.
 */
using UnityEngine;

public class EyesController : MonoBehaviour {
    // Объекты с глазами
    public GameObject[] eyessObjects;
    // Аниматор
    public Animator anim;

    public EyesType prevType;
    public EyesType currentType;

    bool lockEmo = false;

    // Установить нужную пару глаз, можно с отложенным обратным включением предыдущей
    public void SetEyes(EyesType type, float time = 0) {
        // During a timed pair, such as a 0.1 s blink, other requests are dropped, not queued.
        if(lockEmo) {
            return;
        }

        prevType = currentType;
        currentType = type;
        for(var i = 0; i < eyessObjects.Length; i++) {
            eyessObjects[i].SetActive(i == (int)type);
        }

        if(time > 0) {
            lockEmo = true;
            Invoke("BackToPrev", time);
        }
    }

    // Переместить глаза
    public void MoveEyes(string howToMove) {

        // Without an assigned controller the trigger is skipped.
        if(anim.runtimeAnimatorController != null) {
            anim.SetTrigger(howToMove);
        }
    }

    // Вернуться к предыдущей

    public void BackToPrev() {
        lockEmo = false;
        currentType = prevType;
        SetEyes(currentType);
    }
}
