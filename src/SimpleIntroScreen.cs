/*
 * Holds the game paused, with the cursor free, until Return is pressed. Then it hides itself,
 * resumes time, locks the cursor and starts the dialogue. The static IsOpen tells other scripts
 * whether the screen is up.
 */
using UnityEngine;

public class SimpleIntroScreen : MonoBehaviour
{
    [Header("Диалог / Озвучка после старта")]
    [SerializeField] private IntroDialogueManager dialogueManager; // Перетащите объект с диалогом

    public static bool IsOpen { get; private set; }

    private void Awake()
    {
        // Set in Awake so IsOpen is already true when other scripts run their Start.
        IsOpen = true;
    }

    private void Start()
    {
        gameObject.SetActive(true);
        Time.timeScale = 0f;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    private void Update()
    {
        if (!IsOpen) return;

        // Update still runs while timeScale is 0, so the key can still close the screen.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            CloseScreen();
        }
    }

    private void CloseScreen()
    {
        IsOpen = false;
        gameObject.SetActive(false);

        Time.timeScale = 1f;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // Запускаем озвучку только в этот момент
        if (dialogueManager != null)
        {
            dialogueManager.StartDialogue();
        }
    }

    /// <summary>
    /// Clears the flag however the object gets disabled, not only through CloseScreen.
    /// </summary>
    private void OnDisable()
    {
        IsOpen = false;
    }
}
