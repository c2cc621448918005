/*
 * Lets a tool be held at a hand point and thrown back into the world. PickUp disables its collider
 * and physics, parents it to the hand and tilts it 90° about local X. Drop reverses this and adds
 * an impulse.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class ToolItem : MonoBehaviour
{
    [SerializeField] private string toolName = "Специальный инструмент";
    public string ToolName => toolName;

    private Collider col;
    private Rigidbody rb;

    private void Awake()
    {
        col = GetComponent<Collider>();
        rb = GetComponent<Rigidbody>();
    }

    public void PickUp(Transform handPoint)
    {
        if (col != null) col.enabled = false;
        if (rb != null)
        {
            rb.isKinematic = true;
            rb.detectCollisions = false;
        }

        transform.SetParent(handPoint);

        // 1. Сбрасываем локальное положение и поворот
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // 2. Поворачиваем лом (по оси движения игрока вперёд/вверх)
        transform.localRotation = Quaternion.Euler(90f, 0f, 0f); // Поворот вверх
    }

    public void Drop(Vector3 throwDirection)
    {
        transform.SetParent(null);
        if (col != null) col.enabled = true;
        if (rb != null)
        {
            rb.isKinematic = false;
            rb.detectCollisions = true;
            rb.linearVelocity = Vector3.zero;
            // Velocity is zeroed so each throw starts from rest; an impulse of 3 × direction gives
            // a 1 kg body 3 m/s along a unit direction.
            rb.AddForce(throwDirection * 3f, ForceMode.Impulse);
        }
    }
}
