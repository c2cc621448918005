using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class ScrewdriverItem : MonoBehaviour
{
    [SerializeField] private string itemName = "Отвёртка";
    [SerializeField] private float dropForce = 3f;

    public string ItemName => itemName;

    /// <summary>
    /// Physics is switched off before parenting so the held item neither falls nor pushes against
    /// the player.
    /// </summary>
    public void PickUp(Transform handHoldPoint)
    {
        Collider col = GetComponent<Collider>();
        if (col != null) col.enabled = false; // Отключаем коллайдер, чтобы не мешал игроку

        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = true;
            rb.detectCollisions = false;
        }

        if (handHoldPoint != null)
        {
            transform.SetParent(handHoldPoint);

            // 1. Обнуляем позицию, чтобы предмет встал ровно в точку HandHoldPoint
            transform.localPosition = Vector3.zero;

            // 2. Разворачиваем отвертку на 180° по Y относительно точки в руке,
            // чтобы она не искажалась наклоном игрока.
            transform.localRotation = Quaternion.Euler(0, 180f, 0);
        }
        else
        {
            // Если точка для руки не задана, просто прячем предмет
            gameObject.SetActive(false);
        }
    }
    public void Drop(Vector3 throwDirection)
    {
        // The item is detached first so the impulse acts in world space, not relative to the hand.
        transform.SetParent(null);

        Rigidbody rb = GetComponent<Rigidbody>();
        Collider col = GetComponent<Collider>();

        if (col != null) col.enabled = true;

        if (rb != null)
        {
            rb.isKinematic = false;
            rb.detectCollisions = true;
            // Сбрасываем скорость на случай, если RB имел остаточный импульс
            rb.linearVelocity = Vector3.zero;
            // The impulse scales with the length of throwDirection, so a unit vector gives a speed
            // change of dropForce divided by mass.
            rb.AddForce(throwDirection * dropForce, ForceMode.Impulse);
        }
    }
}
