/*
 * Unscrewing plays a sound and then animates the bolt over unscrewDuration seconds. During that
 * time it slides pullDistance along unscrewAxis and spins rotationsCount turns about the same
 * axis. Afterwards it marks itself unscrewed, tells the cover, disables its collider, restores its
 * starting pose and deactivates the object. isBusy and isUnscrewed make repeated Unscrew calls do
 * nothing. ResetScrew shows the bolt again and makes it usable.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ScrewInteractable : MonoBehaviour
{
    [Header("Анимация выкручивания")]
    [SerializeField] private float unscrewDuration = 1.2f;
    [SerializeField] private float rotationsCount = 3f; // Сколько полных оборотов сделает
    [SerializeField] private float pullDistance = 0.05f; // На сколько уедет болт (0.1 = 10 см)
    [SerializeField] private Vector3 unscrewAxis = Vector3.forward;

    [Header("Связь с крышкой")]
    [SerializeField] private CoverController targetCover;
    [SerializeField] private AudioSource voiceAudioSource;
    [SerializeField] private AudioClip voiceClip;

    private bool isUnscrewed = false;
    private bool isBusy = false;

    public bool IsUnscrewed => isUnscrewed;

    public void Unscrew()
    {
        if (isUnscrewed || isBusy) return;

        StartCoroutine(UnscrewRoutine());
    }

    private System.Collections.IEnumerator UnscrewRoutine()
    {
        isBusy = true;

        Vector3 startPos = transform.localPosition;
        // Normalizing makes pullDistance the actual travel for any length of unscrewAxis.
        Vector3 targetPos = startPos + unscrewAxis.normalized * pullDistance;

        Quaternion startRot = transform.localRotation;

        // 1. Запускаем звук выкручивания
        if (voiceAudioSource != null && voiceClip != null)
        {
            voiceAudioSource.clip = voiceClip;
            voiceAudioSource.Play();
        }

        float elapsed = 0f;

        // At the defaults the spin rate is 3 × 360 / 1.2 = 900 degrees per second. On the last
        // frame t can pass 1; Lerp clamps the position, but the angle can go slightly past the
        // full turns.
        while (elapsed < unscrewDuration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / unscrewDuration;

            transform.localPosition = Vector3.Lerp(startPos, targetPos, t);
            // The spin is multiplied in front of startRot, so its axis is taken in the parent's
            // space, the same space as the localPosition offset.
            transform.localRotation = Quaternion.AngleAxis(t * 360f * rotationsCount, unscrewAxis) * startRot;

            yield return null;
        }

        // The flags are set before the cover is notified, so OnScrewRemoved already sees
        // IsUnscrewed as true.
        isUnscrewed = true;
        isBusy = false;


        //  сообщаем крышке о снятом болте
        if (targetCover != null)
        {
            targetCover.OnScrewRemoved();
        }

        //  выключаем коллайдер болта

        Collider col = GetComponent<Collider>();
        if (col != null) col.enabled = false;

        // The pose is restored before hiding, so ResetScrew shows the bolt back in its original
        // place.
        transform.localPosition = startPos;
        transform.localRotation = startRot;

        //  ПРЯЧЕМ ОБЪЕКТ
        gameObject.SetActive(false);
    }



    public void ResetScrew()
    {
        isUnscrewed = false;
        isBusy = false;

        // Возвращаем болт в рабочее состояние (видимый и интерактивный)
        Collider col = GetComponent<Collider>();
        if (col != null) col.enabled = true;

        gameObject.SetActive(true);
    }
}
