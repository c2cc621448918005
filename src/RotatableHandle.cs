/*
 * Turns this object about one local axis while it is grabbed, using the change in the angle of the
 * object's screen position relative to the screen centre. A caller starts the grab with
 * StartInteracting(camera). Each Update then measures the angle step, may invert or clamp it,
 * applies it to the transform, reports the new angle through onAngleChanged and adds the step to a
 * running total. Releasing the left mouse button ends the grab. When the total reaches targetTurns
 * full turns, it swaps materials, plays a voice line with a subtitle, activates the next trigger
 * and disables a collider.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RotatableHandle : MonoBehaviour
{
    [Header("Ось вращения")]
    [SerializeField] private RotationAxis rotationAxis = RotationAxis.Z;
    [SerializeField] private bool invertRotation = false;
    /// <summary>
    /// Used only when hasLimits is on; then the angle stays between these bounds instead of
    /// wrapping into -180..180.
    /// </summary>
    [SerializeField] private float minAngle = -180f;
    [SerializeField] private float maxAngle = 180f;
    [Header("Ограничения (Clamp)")]
    [SerializeField] private bool hasLimits = false;

    [Header("Цель: проверка полных оборотов")]
    [SerializeField] private float targetTurns = 2f; // Сколько оборотов нужно совершить
    /// <summary>
    /// When on, a negative step lowers progress by half its size instead of adding its magnitude.
    /// </summary>
    [SerializeField] private bool requireClockwiseOnly = false;
    [SerializeField] private bool triggerOnce = true; // Срабатывает один раз при достижении цели

    [Header("События")]
    public UnityEngine.Events.UnityEvent<float> onAngleChanged;
    [SerializeField] private string dialogueLine = "да норм";
    [SerializeField] private float dialogueDuration = 4.5f;

    [Header("Следующий триггер")]
    [SerializeField] private GameObject nextTriggerObject;

    [Header("UI и Звук")]
    [SerializeField] private TMPro.TextMeshProUGUI subtitleText;
    [SerializeField] private AudioSource voiceAudioSource;
    [SerializeField] private AudioClip voiceClip;

    [Header("Смена материала на след объекте")]
    [SerializeField] private MeshRenderer Next;
    [SerializeField] private Material origMaterial;
    [SerializeField] private Collider targetCollider3;

    [Header("экраны")]
    [SerializeField] private Renderer targetRenderer;
    [SerializeField] private Material newMaterial;

    private Camera playerCam;
    private bool isGrabbed = false;
    private float lastScreenAngle;
    /// <summary>
    /// Current angle on the chosen axis in degrees: kept within -180..180 when unlimited, or within
    /// minAngle..maxAngle when limited.
    /// </summary>
    private float currentAngle;

    // --- Поля для подсчета оборотов ---
    private float accumulatedDegrees = 0f; // Сколько градусов уже проехали
    private bool turnsGoalAchieved = false; // Флаг, что цель достигнута

    public bool IsGrabbed => isGrabbed;

    // Свойства для проверки из других скриптов или дебага
    public float TotalTurnedDegrees => accumulatedDegrees;
    public float CompletedTurns => Mathf.Abs(accumulatedDegrees) / 360f;

    void Start()
    {
        // Starts from the local angle set in the scene, mapped into -180..180, so 350 becomes -10.
        Vector3 euler = transform.localEulerAngles;
        switch (rotationAxis)
        {
            case RotationAxis.X: currentAngle = NormalizeAngle(euler.x); break;
            case RotationAxis.Y: currentAngle = NormalizeAngle(euler.y); break;
            case RotationAxis.Z: currentAngle = NormalizeAngle(euler.z); break;
        }
    }

    public void StartInteracting(Camera cam)
    {
        playerCam = cam;
        isGrabbed = true;
        // Sampling the baseline here makes the first Update measure only movement made since this
        // grab.
        lastScreenAngle = GetScreenAngle();
    }

    public void StopInteracting()
    {
        isGrabbed = false;
        playerCam = null;
    }

    void Update()
    {
        if (!isGrabbed || playerCam == null) return;

        // Releasing the left button ends the grab here, so callers only have to start it.
        if (Input.GetMouseButtonUp(0))
        {
            StopInteracting();
            return;
        }

        float newScreenAngle = GetScreenAngle();
        // DeltaAngle gives the shortest signed step in -180..180, so crossing the atan2 seam stays
        // small: going from 170 to -170 gives +20, not -340.
        float deltaAngle = Mathf.DeltaAngle(lastScreenAngle, newScreenAngle);

        if (invertRotation) deltaAngle = -deltaAngle;

        // The baseline moves only after a step passes 0.01 degrees, so very slow motion builds up
        // over several frames instead of being dropped.
        if (Mathf.Abs(deltaAngle) > 0.01f)
        {
            currentAngle += deltaAngle;

            // With limits the angle is clamped, and only the part of the step that the stop lets
            // through is counted by TrackRotationProgress below.
            if (hasLimits)
            {
                float clampedAngle = Mathf.Clamp(currentAngle, minAngle, maxAngle);
                // Removes the overshoot from the counted step. At 170 with a step of +20 and
                // maxAngle 180, currentAngle becomes 190 and is clamped to 180, so the step
                // becomes +10.
                deltaAngle -= currentAngle - clampedAngle;
                currentAngle = clampedAngle;
            }
            else
                currentAngle = NormalizeAngle(currentAngle);

            ApplyRotation(currentAngle);
            onAngleChanged?.Invoke(currentAngle);

            // --- Учет прокрутки ---
            TrackRotationProgress(deltaAngle);

            lastScreenAngle = newScreenAngle;
        }
    }

    // Метод для отслеживания общего количества пройденных градусов
    private void TrackRotationProgress(float delta)
    {
        // Once the goal has fired with triggerOnce on, progress stops changing.
        if (turnsGoalAchieved && triggerOnce) return;

        // Если запрещено крутить назад, прогресс растёт только за положительную дельту.
        if (requireClockwiseOnly)
        {
            // Example: a step of +30 and then -10 gives 30 - 5 = 25 degrees of progress.
            if (delta > 0)
                accumulatedDegrees += delta;
            else
                accumulatedDegrees += delta * 0.5f; // Небольшой штраф за откат
        }
        else
        {
            accumulatedDegrees += Mathf.Abs(delta); // Всегда суммируем модуль любого вращения
        }

        // Переводим целевые обороты в градусы (например, 2 оборота = 720)
        float goalDegrees = targetTurns * 360f;

        // With triggerOnce off, every later step runs this branch again while the total stays at
        // or above the goal.
        if (accumulatedDegrees >= goalDegrees)
        {
            turnsGoalAchieved = true;
            if (targetRenderer != null && newMaterial != null)
            {
                targetRenderer.material = newMaterial;
            }
            Debug.Log($"Вентиль успешно провёрнут на {targetTurns} оборота(ов)!");
            StartCoroutine(PlayDialogueRoutine());
            if (Next != null && origMaterial != null)
            {
                Next.material = origMaterial;
            }
            nextTriggerObject.SetActive(true);

            targetCollider3.enabled = false;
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

        // Uses scaled time, so the subtitle is cleared after dialogueDuration seconds of game
        // time.
        yield return new WaitForSeconds(dialogueDuration);

        if (subtitleText != null)
            subtitleText.text = "";
    }

    private float GetScreenAngle()
    {
        Vector3 screenPos = playerCam.WorldToScreenPoint(transform.position);
        // This vector points from the object's screen position to the screen centre. Its angle
        // changes as the view moves the object around the centre, and that change is the input
        // that turns the handle.
        Vector2 direction = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f) - (Vector2)screenPos;
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    private void ApplyRotation(float angle)
    {
        // Only the chosen axis is overwritten; the other two are read back from the current pose
        // on each call.
        Vector3 euler = transform.localEulerAngles;
        switch (rotationAxis)
        {
            case RotationAxis.X: euler.x = angle; break;
            case RotationAxis.Y: euler.y = angle; break;
            case RotationAxis.Z: euler.z = angle; break;
        }
        transform.localEulerAngles = euler;
    }

    /// <summary>
    /// Wraps an angle into -180..180 by whole turns: 540 becomes 180 and -190 becomes 170.
    /// </summary>
    private float NormalizeAngle(float angle)
    {
        while (angle > 180f) angle -= 360f;
        while (angle < -180f) angle += 360f;
        return angle;
    }

    // Если нужно сбросить прогресс вентиля (например, при выключении уровня)
    public void ResetTurnCounter()
    {
        accumulatedDegrees = 0f;
        turnsGoalAchieved = false;
        // The angle goes to 0, not to the angle read in Start, and a grab in progress is not
        // ended.
        currentAngle = 0f;
        ApplyRotation(0f);
    }

    public enum RotationAxis
    {
        X,
        Y,
        Z
    }
}
