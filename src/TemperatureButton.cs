/*
 * Press sends temperatureChange to the controller and plays the click sound. It also pushes the
 * button back by pressDepth for 0.1 seconds. Every press changes the temperature, but isPressed
 * stops a second push animation from starting while one is running.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TemperatureButton : MonoBehaviour
{
    [Header("Связь с контроллером")]
    [SerializeField] private TemperatureController controller;

    [Header("Значение изменения (+1 или -1)")]
    [SerializeField] private int temperatureChange = 1;

    [Header("Визуальное нажатие (по желанию)")]
    [SerializeField] private float pressDepth = 0.015f;

    private Vector3 initialLocalPos;
    private bool isPressed = false;
    [SerializeField] private AudioSource voiceAudioSource;
    [SerializeField] private AudioClip voiceClip;

    private void Awake()
    {
        // The rest position is captured once, so every animation returns to the same place.
        initialLocalPos = transform.localPosition;
    }

    public void Press()
    {
        // Without a controller a press does nothing at all: no sound and no animation.
        if (controller == null) return;

        // Передаем изменение температуры контроллеру
        controller.ChangeTemperature(temperatureChange);

        // Воспроизводим звук при нажатии, если он привязан
        if (voiceAudioSource != null && voiceClip != null)
        {
            voiceAudioSource.clip = voiceClip;
            voiceAudioSource.Play();
        }

        // Анимация вдавливания кнопки
        if (!isPressed)
        {
            StartCoroutine(AnimatePressRoutine());
        }
    }

    private System.Collections.IEnumerator AnimatePressRoutine()
    {
        isPressed = true;

        // Vector3.forward is applied to localPosition, so the push is along the parent's forward
        // axis.
        transform.localPosition = initialLocalPos - (Vector3.forward * pressDepth);

        // Scaled time, so the button stays pushed in while the game is paused.
        yield return new WaitForSeconds(0.1f);

        transform.localPosition = initialLocalPos;
        isPressed = false;
    }
}
