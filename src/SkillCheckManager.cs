/*
 * Runs a timing check. StartCheck installs the given callbacks, resets the hit count and the
 * needle, places two random zones and shows the panel. Update spins the needle at rotationSpeed
 * degrees per second, kept within 0..360. Each left click either counts a hit and moves the zones,
 * or fails the check at once. Reaching requiredHits hits succeeds, and either outcome hides the
 * panel and calls the matching event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkillCheckManager : MonoBehaviour
{
    [Header("UI Элементы")]
    [SerializeField] private GameObject skillCheckPanel;
    [SerializeField] private RectTransform needleTransform;

    [Header("Параметры проверки")]
    [SerializeField] private float rotationSpeed = 220f;
    [SerializeField] private float zoneSizeDegrees = 30f;
    [SerializeField] private int requiredHits = 3; // Количество попаданий до успеха

    [Header("Зоны успеха (Две штуки)")]
    [SerializeField] private Image successZoneImage1; // Первая зона
    [SerializeField] private Image successZoneImage2; // Вторая зона

    [Header("События")]
    public UnityEvent onCheckSuccess;
    public UnityEvent onCheckFail;

    // Вспомогательные поля для звука
    [SerializeField] private AudioSource voiceAudioSource;
    [SerializeField] private AudioClip voiceSuc;

    private bool isActive = false;
    private bool ignoreFirstClickFrame = false;

    private float currentAngle = 0f;
    private int currentHitsCount = 0; // Текущий счетчик попаданий
    private float zone1Start;
    private float zone2Start;

    void Awake()
    {
        if (skillCheckPanel != null)
            skillCheckPanel.SetActive(false);
    }

    public void StartCheck(System.Action onSuccess = null, System.Action onFail = null)
    {
        // RemoveAllListeners drops only listeners added at runtime, so callbacks from a previous
        // check do not fire; listeners set in the Inspector stay.
        onCheckSuccess.RemoveAllListeners();
        onCheckFail.RemoveAllListeners();

        if (onSuccess != null) onCheckSuccess.AddListener(() => onSuccess());
        if (onFail != null) onCheckFail.AddListener(() => onFail());

        currentHitsCount = 0; // Обнуляем счетчик перед началом нового скиллчека
        currentAngle = 0f;

        // Первая генерация зон
        SpawnNewZones();

        if (skillCheckPanel != null)
            skillCheckPanel.SetActive(true);

        isActive = true;
        // Skips one frame so that a press in the frame the check starts, such as the click that
        // opened it, is not evaluated as a miss.
        ignoreFirstClickFrame = true;
    }

    // --- ВЫНЕСЕННЫЙ ГЕНЕРАТОР: создает сразу 2 новые случайные зоны ---
    private void SpawnNewZones()
    {
        // The ranges keep the zones apart: with a 30 degree size, zone 1 spans at most 30..180 and
        // zone 2 at most 210..350. Neither covers the needle's starting angle of 0, and neither
        // crosses 360.
        zone1Start = Random.Range(30f, 150f);
        zone2Start = Random.Range(210f, 320f);

        ApplyZoneToImage(successZoneImage1, zone1Start);
        ApplyZoneToImage(successZoneImage2, zone2Start);
    }

    // --- Вращает картинку зоны и обновляет заполнение ---
    private void ApplyZoneToImage(Image zoneImage, float startAngle)
    {
        if (zoneImage != null)
        {
            // Negative z turns the image the same way as the needle, which also uses the negated
            // angle. fillAmount at the default is 30 / 360, about 0.083.
            zoneImage.rectTransform.localEulerAngles = new Vector3(0, 0, -startAngle);
            zoneImage.fillAmount = zoneSizeDegrees / 360f;
        }
    }

    void Update()
    {
        if (!isActive) return;

        if (ignoreFirstClickFrame)
        {
            ignoreFirstClickFrame = false;
            return;
        }

        // Вращение стрелки
        currentAngle += rotationSpeed * Time.deltaTime;
        // Wrapping keeps the angle in the same 0..360 range as the zone starts.
        currentAngle %= 360f;

        if (needleTransform != null)
        {
            needleTransform.localEulerAngles = new Vector3(0, 0, -currentAngle);
        }

        // Проверка клика мыши по зонам
        if (Input.GetMouseButtonDown(0))
        {
            EvaluateHit();
        }
    }

    private void EvaluateHit()
    {
        // Both bounds are inclusive: a zone starting at 100 accepts 100 through 130. At 220
        // degrees per second that is about 0.14 seconds per pass.
        bool hitZone1 = (currentAngle >= zone1Start && currentAngle <= zone1Start + zoneSizeDegrees);
        bool hitZone2 = (currentAngle >= zone2Start && currentAngle <= zone2Start + zoneSizeDegrees);

        if (hitZone1 || hitZone2)
        {
            currentHitsCount++;
            Debug.Log($"Попадание: {currentHitsCount} из {requiredHits}");

            if (voiceAudioSource != null && voiceSuc != null)
            {
                voiceAudioSource.clip = voiceSuc;
                voiceAudioSource.Play();
            }

            if (currentHitsCount >= requiredHits)
            {
                Success();
            }
            else
            {
                // New zones are placed after each hit except the last.
                SpawnNewZones(); // Если нужно еще попадать — перекидываем зоны в новые места
            }
        }
        else
        {
            Fail(); // Промах — тут же провал
        }
    }

    private void Success()
    {
        isActive = false;
        if (skillCheckPanel != null) skillCheckPanel.SetActive(false);
        Debug.Log($"Все {requiredHits} попаданий засчитаны!");
        onCheckSuccess?.Invoke();
    }

    private void Fail()
    {
        isActive = false;
        if (skillCheckPanel != null) skillCheckPanel.SetActive(false);
        Debug.Log("Промах! Провал.");
        onCheckFail?.Invoke();
    }
}
