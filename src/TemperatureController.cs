/*
 * Keeps an integer temperature clamped to minTemperature..maxTemperature and shows it with a
 * suffix. After each change it compares the bare number with the text of NeedtemperatureText. On a
 * match it disables two colliders, swaps materials, plays a voice line with a subtitle and
 * activates the next trigger. It then clears the target text.
 */
using UnityEngine;
using TMPro;

public class TemperatureController : MonoBehaviour
{
    [Header("Отображение")]
    [SerializeField] private TextMeshPro temperatureText;
    [SerializeField] private TextMeshPro NeedtemperatureText;

    [SerializeField] private Collider targetCollider1;
    [SerializeField] private Collider targetCollider2;

    [Header("Следующий триггер")]
    [SerializeField] private GameObject nextTriggerObject;

    [SerializeField] private string suffix = "°C";

    [Header("Параметры температуры")]
    [SerializeField] private int currentTemperature = 20;
    [SerializeField] private int minTemperature = -20;
    [SerializeField] private int maxTemperature = 50;

    [Header("UI и Звук")]
    [SerializeField] private string dialogueLine = "да норм";
    [SerializeField] private float dialogueDuration = 4.5f;
    [SerializeField] private TMPro.TextMeshProUGUI subtitleText;
    [SerializeField] private AudioSource voiceAudioSource;
    [SerializeField] private AudioClip voiceClip;

    [Header("Смена материала на след объекте")]
    [SerializeField] private MeshRenderer Next;
    [SerializeField] private Material origMaterial;

    [Header("экраны")]
    [SerializeField] private Renderer targetRenderer;
    [SerializeField] private Material newMaterial;

    // Свойство для удобного чтения текущего значения из кнопок
    public int CurrentTemperature => currentTemperature;

    void Start()
    {
        // Shows the starting value set in the Inspector before any press.
        UpdateDisplay();
    }

    public void ChangeTemperature(int delta)
    {
        // Example: 49 with a delta of +5 and a maximum of 50 gives 50, and further presses past a
        // bound keep the same value.
        currentTemperature = Mathf.Clamp(currentTemperature + delta, minTemperature, maxTemperature);
        UpdateDisplay();

        // The number is compared without the suffix, so the target text must be digits only: 22
        // matches "22" but not "22°C".
        if (currentTemperature.ToString() == NeedtemperatureText.text)
        {
            targetCollider1.enabled = false;
            targetCollider2.enabled = false;
            if (targetRenderer != null && newMaterial != null)
            {
                targetRenderer.material = newMaterial;
            }
            StartCoroutine(PlayDialogueRoutine());
            if (Next != null && origMaterial != null)
            {
                Next.material = origMaterial;
            }
            nextTriggerObject.SetActive(true);
            // Clearing the target means no number string can match it again, so this branch runs
            // once.
            NeedtemperatureText.text = "";
        }
    }

    private void UpdateDisplay()
    {
        if (temperatureText != null)
        {
            temperatureText.text = $"{currentTemperature}{suffix}";
        }
    }

    private System.Collections.IEnumerator PlayDialogueRoutine()
    {
        if (voiceAudioSource != null && voiceClip != null)
        {
            voiceAudioSource.clip = voiceClip;
            voiceAudioSource.Play();
        }

        if (subtitleText != null)
            subtitleText.text = dialogueLine;

        // Scaled time, so the subtitle stays on screen while the game is paused.
        yield return new WaitForSeconds(dialogueDuration);

        if (subtitleText != null)
            subtitleText.text = "";
    }
}
