/*
 * Press works only once because of isEquipped. It plays the equip sound, shows the helmet overlay,
 * restores Next1's material and sets the player's jumpHeight. It then hides this object and
 * switches the music to the alarm track.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Skaf : MonoBehaviour
{
    [Header("Звук надевания скафандра (2D)")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip equipClip;

    [SerializeField] private MeshRenderer Next1;
    [SerializeField] private Material origMaterial;

    [SerializeField] private Renderer targetRenderer;
    [SerializeField] private Material newMaterial;

    [Header("Визуал шлема (UI)")]
    [SerializeField] private GameObject helmetOverlayUI; // <-- Перетащи сюда созданную картинку шлема на Canvas

    [SerializeField]private PlayerController I;
    private bool isEquipped = false;

    public void Press()
    {
        if (isEquipped) return;

        isEquipped = true;

        if (audioSource != null && equipClip != null)
        {
            audioSource.PlayOneShot(equipClip);
        }

        //включаем визуал шлема
        if (helmetOverlayUI != null)
        {
            helmetOverlayUI.SetActive(true);
        }

        if (Next1 != null && origMaterial != null)
        {
            Next1.material = origMaterial;
        }

        ApplyJumpBoost();

        // The method keeps running after the object is deactivated, so the music switch below
        // still happens.
        gameObject.SetActive(false);

        MusicManager.Instance.PlayAlarmMusic();
    }

    private void ApplyJumpBoost()
    {
        // Assigns a fixed height of 6 rather than adding to the current value.
        I.jumpHeight = 6;
    }
}
