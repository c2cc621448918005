using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundController : MonoBehaviour
{
    [Header("Аудиоклип (опционально)")]
    [SerializeField] private AudioClip soundClip;

    // Ссылка на компонент, висящий на этом же объекте
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        // Если в инспекторе указали клип, подставляем его
        if (soundClip != null)
        {
            audioSource.clip = soundClip;
        }
    }

    // --- МЕТОДЫ ДЛЯ ОБРАТНОГО ВЫЗОВА ДРУГИМ СКРИПТОМ ---

    public void PlaySound()
    {
        // Запускаем звук, только если он ещё не играет (чтобы избежать наложения копий)
        if (audioSource != null && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public void StopSound()
    {
        // Принудительно останавливаем канал со звуком
        if (audioSource != null && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
