/*
 * Switches between mini-game pages, refuses games above the player's level, and shows a
 * how-to-play dialog for the current game while time is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePage : MonoBehaviour {
    public GameObject howToButton;
    public GameObject[] gamesPages;

    int currentGameIndex;

    string[] howToTexts = new string[] {
        "Нажимай на экран, когда яблоко будет на прицеле.",
        "Успей нажать на медведя, пока он не сховался в норку.",
        "Нажимай на левую часть экрана чтобы повернуть Валерку налево, на правую - ну сам догадаешся:)"
    };

    private void OnEnable() {
        howToButton.SetActive(true);
    }

    private void OnDisable() {
        howToButton.SetActive(false);
    }

    public void _ChooseGame_(int gameIndex) {
        // Game 1 needs level 2 and game 2 needs level 4; time stops while the notice is open, and
        // the dialog's callback restarts it.
        if(gameIndex == 1 && MainController.GetLevel < 2) {
            Windows.GetWindow<WindowDialog>().OpenInfo("Игра с желтым медведем доступна со 2-го уровня.", () => {
                Time.timeScale = 1;
            });
            Time.timeScale = 0;
            return;
        }

        if(gameIndex == 2 && MainController.GetLevel < 4) {
            Windows.GetWindow<WindowDialog>().OpenInfo("Игра со спиннерами доступна с 4-го уровня.", () => {
                Time.timeScale = 1;
            });
            Time.timeScale = 0;
            return;
        }

        currentGameIndex = gameIndex;

        for(var i = 0; i < gamesPages.Length; i++) {
            // force skips the game-button toggle, so the Smile action object is switched on; the
            // call repeats on every pass with the same effect.
            MainController.Instance.SetActiveAction(ActionType.Smile, true);
            gamesPages[i].SetActive(i == gameIndex);
        }

        MainController.Instance.actionsObjects[2].SetActive(true);
        MainController.Instance.gamesButtons.SetActive(false);
    }

    public void HowToPlay() {
        Time.timeScale = 0;

        // currentGameIndex is 0 until a game is chosen, so the first text is shown by default.
        Windows.GetWindow<WindowDialog>().OpenInfo(howToTexts[currentGameIndex], () => {
            Time.timeScale = 1;
        });
    }
}
