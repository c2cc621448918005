using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape handling order: an open map takes it, then settings panel, then resume if paused,
/// otherwise pause.
/// </summary>
public class PauseMenuController : MonoBehaviour
{
    [Header("Панели UI")]
    [SerializeField] private GameObject pauseMenuUI;         // Панель паузы
    [SerializeField] private GameObject settingsMenuUI;      // Панель настроек
    [SerializeField] private GameObject mapUI;               // Карта: Escape закрывает её, а не ставит паузу

    [Header("Название сцены главного меню")]
    [SerializeField] private string mainMenuSceneName = "MainMenu"; // Строго название вашей сцены меню!

    // Флаг состояния паузы
    public bool IsPaused { get { return isPaused; } }
    private bool isPaused = false;

    /// <summary>
    /// ResumeGame runs at start so a timeScale of 0 left over from an earlier pause is reset to 1
    /// and the cursor is locked.
    /// </summary>
    void Start()
    {
        // При старте игры принудительно убираем все меню паузы
        if (pauseMenuUI != null) pauseMenuUI.SetActive(false);
        if (settingsMenuUI != null) settingsMenuUI.SetActive(false);

        ResumeGame(); // Восстанавливаем время и захват мыши
    }

    void Update()
    {
        // Если нажата клавиша ESC
        if (Input.GetKeyDown(KeyCode.Escape) && (mapUI == null || !mapUI.activeSelf))
        {
            // Если мы сейчас находимся в панели настроек, возвращаемся к главному меню паузы
            if (settingsMenuUI != null && settingsMenuUI.activeSelf)
            {
                // Escape from settings only steps back to the pause panel; time stays stopped.
                CloseSettings();
            }
            else if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    // ==========================================
    // ЛОГИКА УПРАВЛЕНИЯ ПАУЗОЙ
    // ==========================================

    // Продолжить игру
    public void ResumeGame()
    {
        if (pauseMenuUI != null) pauseMenuUI.SetActive(false);
        if (settingsMenuUI != null) settingsMenuUI.SetActive(false);

        // timeScale 1 restarts physics and scaled Time.deltaTime; PlayerController also checks
        // timeScale to block input.
        Time.timeScale = 1f; // Возвращаем нормальный ход времени
        isPaused = false;

        // Захватываем мышь обратно в игру
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Поставить игру на паузу
    public void PauseGame()
    {
        if (pauseMenuUI != null) pauseMenuUI.SetActive(true);
        if (settingsMenuUI != null) settingsMenuUI.SetActive(false);

        // With timeScale 0, Time.deltaTime is 0 and physics stops, but Update still runs, so
        // Escape keeps working.
        Time.timeScale = 0f; // Останавливаем время, физику и скрипты
        isPaused = true;

        // Освобождаем мышь для кликов по кнопкам в UI
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void OpenSettings()
    {
        if (pauseMenuUI != null) pauseMenuUI.SetActive(false);
        if (settingsMenuUI != null) settingsMenuUI.SetActive(true);
    }

    public void CloseSettings()
    {
        if (settingsMenuUI != null) settingsMenuUI.SetActive(false);
        if (pauseMenuUI != null) pauseMenuUI.SetActive(true);
    }

    /// <summary>
    /// timeScale is static and survives scene loads, so it is reset before leaving or the next
    /// scene would start frozen.
    /// </summary>
    public void LoadMainMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(mainMenuSceneName);
    }

    public void QuitGame()
    {
        Time.timeScale = 1f;
        Debug.Log("Выход из игры...");
        Application.Quit();
    }
}
