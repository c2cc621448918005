using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the main menu panels; only one of the two panels is meant to be visible at a time.
/// </summary>
public class MenuController : MonoBehaviour
{
    [Header("Панели UI")]
    [SerializeField] private GameObject mainPanel;           // Панель главного меню
    [SerializeField] private GameObject settingsPanel;       // Панель настроек

    [Header("Название игровой сцены")]
    [SerializeField] private string gameplaySceneName = "GameScene"; // Строго название вашей сцены геймплея!

    /// <summary>
    /// The cursor is freed here because the gameplay scene leaves it locked and hidden when
    /// returning to this menu.
    /// </summary>
    void Start()
    {
        // Гарантируем, что в самом начале открыта именно главная панель, а не настройки
        if (mainPanel != null)
        {
            mainPanel.SetActive(true);
        }

        if (settingsPanel != null)
        {
            settingsPanel.SetActive(false);
        }

        // В главном меню курсор мыши всегда должен быть свободным
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    // ==========================================
    // ФУНКЦИИ ДЛЯ КНОПОК ИНТЕРФЕЙСА
    // ==========================================

    public void OnStartButtonClick()
    {
        // Сразу загружаем игровую сцену
        SceneManager.LoadScene(gameplaySceneName);
    }

    /// <summary>
    /// Each panel switch hides one panel and shows the other; null panels are skipped so a missing
    /// reference does nothing.
    /// </summary>
    public void OnSettingsButtonClick()
    {
        // Скрываем главную панель, показываем настройки
        if (mainPanel != null) mainPanel.SetActive(false);
        if (settingsPanel != null) settingsPanel.SetActive(true);
    }

    public void OnBackFromSettingsButtonClick()
    {
        // Скрываем настройки, возвращаем главную панель
        if (settingsPanel != null) settingsPanel.SetActive(false);
        if (mainPanel != null) mainPanel.SetActive(true);
    }

    /// <summary>
    /// Application.Quit has no effect inside the editor, so the log line is the only visible sign
    /// there.
    /// </summary>
    public void OnExitButtonClick()
    {
        // Выход из приложения (работает в билде, в редакторе Unity закроет Play-режим)
        Debug.Log("Выход из игры...");
        Application.Quit();
    }
}
