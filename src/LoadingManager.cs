using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Persistent loading overlay; the first instance survives scene changes and opens the Main scene
/// on start.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public static LoadingManager Instance;  // Синглтон для доступа из других скриптов
    public Text process;  // UI Text для отображения информации
    public GameObject loadingCanvas;  // Запасной объект уже на сцене

    void Awake()
    {
        // A second copy arriving with a reloaded scene destroys itself, so only one overlay and
        // one Instance exist.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);  // Сохраняем объект между сценами
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        LoadScene("Main");
    }

    // Основной метод для загрузки сцены
    public void LoadScene(string sceneName, string displayText = "Загрузка сцены...")
    {
        loadingCanvas.SetActive(true);  // Показать Canvas
        process.text = displayText;  // Отображаем стартовое сообщение
        StartCoroutine(LoadSceneAsync(sceneName, displayText));
    }

    // Асинхронная загрузка сцены
    private IEnumerator LoadSceneAsync(string sceneName, string displayText)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

        while (!operation.isDone)
        {
            // Async loading reports at most 0.9 until activation, so dividing by 0.9 maps that
            // range to 0..1; e.g. 0.45 shows 50%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);  // Прогресс от 0 до 1
            process.text = $"{displayText} ({(int)(progress * 100)}%)";  // Выводим процент
            yield return null;
        }

        // Runs only after the load finishes, so the canvas stays up for the whole load.
        loadingCanvas.SetActive(false);
    }
}
