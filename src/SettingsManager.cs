/*
 * Loads the saved master volume and mouse sensitivity from PlayerPrefs at Start. It applies them
 * to AudioListener.volume and to the static MouseSensitivity, and shows them on the sliders. A
 * slider change is applied and written to PlayerPrefs at once. OnDestroy calls PlayerPrefs.Save to
 * flush the values.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    // Глобальная переменная, доступная из других скриптов без инициализации
    public static float MouseSensitivity = 2.0f;

    [Header("UI Слайдеры")]
    [SerializeField] private Slider volumeSlider;
    [SerializeField] private Slider sensitivitySlider;

    private const string VOLUME_KEY = "MasterVolume";
    private const string SENSITIVITY_KEY = "MouseSensitivity";

    /// <summary>
    /// The ranges are set in Awake so they are in place before Start assigns the saved values,
    /// because a Slider clamps its value to its range.
    /// </summary>
    private void Awake()
    {
        // Настраиваем диапазоны слайдеров.
        if (volumeSlider != null)
        {
            volumeSlider.minValue = 0f;
            volumeSlider.maxValue = 1f;
        }

        if (sensitivitySlider != null)
        {
            sensitivitySlider.minValue = 0.2f;
            sensitivitySlider.maxValue = 10.0f;
        }
    }

    private void Start()
    {
        // 1. Громкость
        float savedVolume = PlayerPrefs.GetFloat(VOLUME_KEY, 1.0f);
        if (volumeSlider != null)
        {
            // The value is assigned before the listener is added, so loading does not trigger
            // SetVolume and write the value straight back.
            volumeSlider.value = savedVolume;
            volumeSlider.onValueChanged.AddListener(SetVolume);
        }
        ApplyVolume(savedVolume);

        // 2. Чувствительность: загружаем из памяти или стандарт 2.0.
        float savedSensitivity = PlayerPrefs.GetFloat(SENSITIVITY_KEY, 2.0f);
        // Set from the stored value itself, not from the slider, so a slider clamp does not change
        // it.
        MouseSensitivity = savedSensitivity; // Прямая установка

        if (sensitivitySlider != null)
        {
            sensitivitySlider.value = savedSensitivity;
            sensitivitySlider.onValueChanged.AddListener(SetSensitivity);
        }
    }

    public void SetVolume(float value)
    {
        ApplyVolume(value);
        PlayerPrefs.SetFloat(VOLUME_KEY, value);
    }

    private void ApplyVolume(float value)
    {
        AudioListener.volume = value;
    }

    public void SetSensitivity(float value)
    {
        MouseSensitivity = value; // Меняем здесь — мышь использует через SettingsManager.MouseSensitivity
        PlayerPrefs.SetFloat(SENSITIVITY_KEY, value);
    }

    private void OnDestroy()
    {
        PlayerPrefs.Save();
    }
}
