/*
 * Keeps one looping, non-spatial music source and switches it between an ambient track and an
 * alarm track. Awake makes the first instance the shared Instance and destroys any later one.
 * Start begins the ambient clip, and other code switches or stops the music through Instance.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance { get; private set; }

    [Header("Музыкальные треки")]
    [SerializeField] private AudioClip normalAmbient;        // Обычная музыка (играет при старте)
    [SerializeField] private AudioClip failureAlarmMusic;    // Тревожная музыка

    [Header("Настройки")]
    [SerializeField][Range(0f, 1f)] private float volume = 0.5f;

    private AudioSource audioSource;

    void Awake()
    {
        // Синглтон: лишние экземпляры уничтожаются
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // The duplicate returns before touching any AudioSource, so Instance keeps pointing at
            // the first one.
            Destroy(gameObject);
            return;
        }

        audioSource = GetComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.playOnAwake = false;
        // A spatialBlend of 0 makes the music fully 2D, so it sounds the same wherever the
        // listener is.
        audioSource.spatialBlend = 0f;
        audioSource.volume = volume;
    }

    void Start()
    {
        if (normalAmbient != null)
        {
            PlayTrack(normalAmbient);
        }
    }

    public void PlayAlarmMusic()
    {
        if (failureAlarmMusic != null)
        {
            PlayTrack(failureAlarmMusic);
        }
    }

    public void PlayNormalMusic()
    {
        if (normalAmbient != null)
        {
            PlayTrack(normalAmbient);
        }
    }

    public void PlayTrack(AudioClip newClip)
    {
        // Если этот трек уже играет, не перезапускаем его заново
        if (audioSource.clip == newClip && audioSource.isPlaying) return;

        // A different clip stops the current one before it is swapped in, and a null clip leaves
        // the source silent.
        audioSource.Stop();
        audioSource.clip = newClip;
        if (newClip != null)
        {
            audioSource.volume = volume;
            audioSource.Play();
        }
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }
}
