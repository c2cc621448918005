using UnityEngine;

// Runs after PauseMenuController, which leaves Escape to the map while the map is open.
[DefaultExecutionOrder(1)]
public class MapInteraction : MonoBehaviour
{
    public float interactDistance = 3f;
    public GameObject mapUI;
    public PlayerController playerController;

    void Update()
    {
        // Если нажали E и карта закрыта
        if (Input.GetKeyDown(KeyCode.E) && !mapUI.activeSelf)
        {
            // The ray goes through the screen centre, so what is opened is whatever sits under the
            // crosshair, not the mouse position.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            if (Physics.Raycast(ray, out RaycastHit hit, interactDistance))
            {
                if (hit.collider.CompareTag("MapObject"))
                {
                    OpenMap();
                }
            }
        }
        // Если нажали Esc и карта открыта — закрываем
        else if (Input.GetKeyDown(KeyCode.Escape) && mapUI.activeSelf)
        {
            CloseMap();
        }
    }

    void OpenMap()
    {
        mapUI.SetActive(true);
        // Input stops while the map is open because this component is disabled, not because time
        // is paused.
        playerController.enabled = false; // Отключаем управление игроком
        Cursor.lockState = CursorLockMode.None; // Освобождаем курсор
        Cursor.visible = true;
    }

    void CloseMap()
    {
        // CloseMap must undo every step of OpenMap, or the cursor stays free and the player stays
        // frozen.
        mapUI.SetActive(false);
        playerController.enabled = true; // Включаем управление игроком
        Cursor.lockState = CursorLockMode.Locked; // Захватываем курсор обратно
        Cursor.visible = false;
    }
}
