using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Awake forces this collider into trigger mode, so the player walks through the zone instead of
/// bumping into it.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TerminalResetTrigger : MonoBehaviour
{
    [Header("Смена материала")]
    [SerializeField] private MeshRenderer screenRenderer;
    [SerializeField] private Renderer QW;
    [SerializeField] private Material originalMaterial;
    [Header("Смена материала на след объекте")]
    [SerializeField] private MeshRenderer Next;
    [SerializeField] private Material origMaterial;
    [Header("Следующий триггер")]
    [SerializeField] private GameObject nextTriggerObject;
    [Header("Субтитры и реплика")]
    [SerializeField] private TextMeshProUGUI subtitleText;
    [TextArea(2, 4)]
    [SerializeField] private string dialogueLine = "Система перезагружена. Что-то только что среагировало в дальнем отсеке...";
    [SerializeField] private AudioSource voiceAudioSource;
    [SerializeField] private AudioClip voiceClip;
    [SerializeField] private float dialogueDuration = 4.5f; // Примерная длительность аудиодорожки в секундах

    [Header("Настройки триггера")]
    [SerializeField] private string playerTag = "Player";
    [SerializeField] private bool triggerOnce = true;
    private bool isTriggered = false;
    [SerializeField] private Renderer targetRenderer;
    [SerializeField] private Material newMaterial;

    [Header("лампочки")]
    [SerializeField] private SoundController lamp1;
    [SerializeField] private SoundController lamp2;

    private void Awake()
    {
        // Убеждаемся, что Collider установлен как триггер
        GetComponent<Collider>().isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Проверяем, не срабатывал ли триггер ранее (если стоит флаг триггер сработает только 1 раз)
        if (isTriggered && triggerOnce) return;

        // Проверяем, что в триггер вошел именно игрок
        if (other.CompareTag(playerTag) || other.GetComponentInParent<CharacterController>() != null)
        {
            isTriggered = true;
            // With triggerOnce the collider is disabled, so it delivers no further entries.
            if (triggerOnce) GetComponent<Collider>().enabled = false;
            if (lamp1 != null)
            {
                lamp1.StopSound();

                // Ищем дочерний объект "Point Light" и выключаем его
                Transform pointLightTransform = lamp1.transform.Find("Point Light");
                if (pointLightTransform != null)
                {
                    pointLightTransform.gameObject.SetActive(false);
                }
            }
            if (lamp2 != null)
            {
                lamp2.PlaySound();

                // Ищем дочерний объект "Point Light" и включаем его
                Transform pointLightTransform = lamp2.transform.Find("Point Light");
                if (pointLightTransform != null)
                {
                    pointLightTransform.gameObject.SetActive(true);
                }
            }
            if (nextTriggerObject != null)
            {
                // Активируем следующий объект, чтобы сработал его скрипт
                nextTriggerObject.SetActive(true);
            }
            // The reset runs before ChangeMaterial, so if targetRenderer is the same renderer as
            // screenRenderer or QW, newMaterial wins.
            ResetMaterial();
            ChangeMaterial(); // Метод смены материала объекта
            // Запускаем корутину с диалогом и воспроизведением звука
            StartCoroutine(PlayDialogueRoutine());
        }
    }

    private void ChangeMaterial()
    {
        if (targetRenderer != null && newMaterial != null)
        {
            targetRenderer.material = newMaterial;
        }
    }

    private void ResetMaterial()
    {
        if (screenRenderer != null && originalMaterial != null)
        {
            // Возвращаем стандартный материал на экран
            screenRenderer.material = originalMaterial;
        }
        // QW gets the same originalMaterial as the screen.
        if (QW!=null && originalMaterial!=null)
        {
            QW.material = originalMaterial;
        }
    }

    private IEnumerator PlayDialogueRoutine()
    {
        // 1. Воспроизводим озвучку реплики
        if (voiceAudioSource != null && voiceClip != null)
        {
            voiceAudioSource.clip = voiceClip;
            voiceAudioSource.Play();
        }

        // 2. Включаем вывод субтитров на экран
        if (subtitleText != null)
        {
            subtitleText.text = dialogueLine;
        }

        // Next switches material when the line starts, not after the wait.
        if (Next != null && origMaterial != null)
        {
            // Возвращаем стандартный оригинальный материал экрана
            Next.material = origMaterial;
        }


        // Ждем завершения чтения реплики
        yield return new WaitForSeconds(dialogueDuration);

        // Очищаем текст после завершения диалога
        if (subtitleText != null)
        {
            // The text is cleared unconditionally, which also erases a line written meanwhile by
            // another trigger that shares subtitleText.
            subtitleText.text = "";
        }
    }
}
