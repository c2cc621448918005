/*
 * Keeps one scene-wide terminal and moves the level between normal, breakdown and restored states.
 * Start applies the state chosen in the inspector. TriggerSystemBreakdown swaps the screen to the
 * glitch material, loops the siren, shows the warning lights and enables the door, the fuse cover
 * and the valve. RestoreSystem puts back the normal material and silences the siren and lights.
 * Other code reaches it through the static Instance and reads IsBroken.
 */
using UnityEngine;

public class TerminalController : MonoBehaviour
{
    // Синглтон
    public static TerminalController Instance { get; private set; }

    public enum TerminalState
    {
        Normal,
        CriticalFailure,
        Restored
    }

    [Header("Текущее состояние")]
    [SerializeField] private TerminalState currentState = TerminalState.Normal;

    [Header("Визуализация экрана терминала")]
    [SerializeField] private MeshRenderer screenRenderer;
    [SerializeField] private Material normalMaterial;
    [SerializeField] private Material glitchMaterial; // Материал с эффектом ошибки

    [Header("Звуки терминала")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip alarmSirenClip; // Зацикленный звук сирены тревоги
    [SerializeField] private AudioClip sparkShortCircuitClip; // Короткий треск

    [Header("Узлы поломок на карте")]
    [SerializeField] private BrokenDoorInteractable quarantineDoor;
    [SerializeField] private CoverController fuseCover;
    [SerializeField] private RotatableHandle pressureValve;
    [SerializeField] private GameObject warningLightsRoot; // Корень мигающих красных лампочек

    private void Awake()
    {
        // The first instance to wake becomes the singleton; any later copy destroys its whole
        // GameObject, so only one should exist per scene.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Если по какой-то причине мы стартуем с начальным состоянием CriticalFailure
        if (currentState == TerminalState.Normal)
        {
            SetNormalVisuals();
        }
        else if (currentState == TerminalState.CriticalFailure)
        {
            TriggerSystemBreakdown();
        }
    }

    // Запуск аварии терминала
    public void TriggerSystemBreakdown()
    {
        currentState = TerminalState.CriticalFailure;

        // 1. Меняем материал экрана на ошибку
        if (screenRenderer != null && glitchMaterial != null)
        {
            screenRenderer.material = glitchMaterial;
        }

        // 2. Включаем зацикленную сирену
        if (audioSource != null && alarmSirenClip != null)
        {
            audioSource.clip = alarmSirenClip;
            // Looping keeps the siren playing until RestoreSystem stops the source.
            audioSource.loop = true;
            audioSource.Play();
        }

        // 3. Включаем красные лампочки аварии
        if (warningLightsRoot != null)
        {
            warningLightsRoot.SetActive(true);
        }

        // 4. Разблокируем запертые помещения на следующие этапы задания
        BreakdownEnvironment();
    }

    private void BreakdownEnvironment()
    {
        // Активируем запертую дверь в карантин
        if (quarantineDoor != null)
        {
            // Only the door component is enabled here, not its GameObject.
            quarantineDoor.enabled = true;
        }

        // Открываем электрощиток
        if (fuseCover != null)
        {
            // Unlike the door and valve, the fuse cover's whole GameObject is activated.
            fuseCover.gameObject.SetActive(true);
        }

        // Активируем вентиль давления
        if (pressureValve != null)
        {
            pressureValve.enabled = true;
        }
    }

    // Восстановление системы после аварии
    public void RestoreSystem()
    {
        currentState = TerminalState.Restored;
        // Only visuals and sound revert here; the door, fuse cover and valve stay enabled.
        SetNormalVisuals();

        // This stops whatever clip is playing on the source, not only the siren.
        if (audioSource != null && audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        if (warningLightsRoot != null)
        {
            warningLightsRoot.SetActive(false);
        }
    }

    private void SetNormalVisuals()
    {
        if (screenRenderer != null && normalMaterial != null)
        {
            screenRenderer.material = normalMaterial;
        }
    }

    /// <summary>
    /// True only during CriticalFailure; Restored and Normal both count as not broken.
    /// </summary>
    public bool IsBroken => currentState == TerminalState.CriticalFailure;
}
