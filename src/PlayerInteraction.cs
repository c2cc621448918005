/*
 * Drives first-person interaction from the centre of the camera view. Each frame Update ticks the
 * grab cooldown, handles G drops and right-click throws, and then casts one ray against
 * interactableLayer. Every matching component on the hit collider reacts to its own key and
 * overwrites a shared prompt string, so later checks win the prompt. The three hand slots (vacuum
 * tool, screwdriver, special tool) exclude each other because every pickup here requires an empty
 * hand. A grabbed physics object is tracked separately from the hand slots, and absorbed
 * collectibles raise the counter through OnCollectibleAbsorbed.
 */
using UnityEngine;
using TMPro;

public class PlayerInteraction : MonoBehaviour
{
    [Header("Настройки рейкаста")]
    [SerializeField] private Camera playerCamera;
    [SerializeField] float interactDistance = 4.0f;
    [SerializeField] private LayerMask interactableLayer;

    [Header("Экипировка (Инструмент пылесоса / спец-оружие)")]
    [SerializeField] KeyCode pickupKey = KeyCode.E;
    [SerializeField] KeyCode dropToolKey = KeyCode.G;

    // Насколько сильно инструмент будет отлетать от рук при его броске (G)
    [SerializeField] float dropForwardForce = 3f;

    [SerializeField] KeyCode grabKey = KeyCode.Mouse1; // ПКМ
    [SerializeField] float throwForce = 6f;
    [Header("Таскание физических объектов")]
    [SerializeField] Transform grabHoldPoint; // Точка удержания объекта перед лицом
    [SerializeField] Collider playerCollider; // Коллайдер игрока для временного отключения

    /// <summary>
    /// Holds the physics object taken with right click. It is not one of the hand slots, so it does
    /// not count toward IsHandOccupied, and G releases it first.
    /// </summary>
    GrabbableObject currentlyGrabbedObject;
    /// <summary>
    /// Seconds left before another grab is allowed. A throw sets it to GRAB_COOLDOWN, and Update
    /// counts it down each frame.
    /// </summary>
    float grabCooldownTimer;
    private const float GRAB_COOLDOWN = 0.25f;

    // Текущий экипированный инструмент (базовый пылесос с рукояти)
    GameObject heldTool;

    [Header("Счётчик сбора мусора")]
    [SerializeField] int maxCollectibles = 100;
    [SerializeField] TextMeshProUGUI counterText;
    int currentCount = 0;

    [Header("UI Подсказка")]
    [SerializeField] private TextMeshProUGUI interactionPromptText;

    [Header("Рука игрока")]
    [SerializeField] private Transform handHoldPoint; // Трансформ, к которому привязывается предмет (можно создать пустышку перед камерой)
    private ScrewdriverItem carriedScrewdriver; // Текущая отвертка в руке
    private ToolItem carriedTool; // Текущий специальный инструмент в руке

    [Header("Связка двух объектов (Combiner)")]
    [SerializeField] private DoubleObjectCombiner combiner; // Скрипт-связка

    /// <summary>
    /// True when any of the three hand slots is filled; each pickup below checks it.
    /// </summary>
    private bool IsHandOccupied => heldTool != null || carriedScrewdriver != null || carriedTool != null;

    void Awake()
    {
        // Falls back to the main camera, and to the nearest Collider on this object or its
        // parents, when these are left empty in the inspector.
        if (playerCamera == null) playerCamera = Camera.main;
        if (playerCollider == null) playerCollider = GetComponentInParent<Collider>();
        // Writes the starting counter, for example "Собрано: 0 / 100", and clears any prompt text
        // left in the scene.
        UpdateCounterUI();
        HidePrompt();
    }

    void Update()
    {
        // Обновляем таймер задержки
        if (grabCooldownTimer > 0) grabCooldownTimer -= Time.deltaTime;

        // Order matters: the throw in HandleGrabInput runs before the raycast, and the cooldown it
        // sets keeps the same right click from grabbing the object again in this frame.
        HandleToolInput();
        HandleGrabInput();
        HandleRaycast();
    }

    // Работа с механическим инструментом (пылесос / спец-оружие)
    void HandleToolInput()
    {
        if (Input.GetKeyDown(dropToolKey))
        {
            if (currentlyGrabbedObject != null)
            {
                // A grabbed object is let go with no extra force before any hand item is dropped.
                ReleaseGrabbedObject(Vector3.zero);
            }

            if (heldTool != null)
            {
                // Only the first filled slot in this order is emptied on each press.
                DropTool();
            }
            else if (carriedScrewdriver != null)
            {
                // The screwdriver and the special tool drop themselves along the view direction;
                // clearing the slot here marks the hand as free.
                carriedScrewdriver.Drop(playerCamera.transform.forward);
                carriedScrewdriver = null;
            }
            else if (carriedTool != null)
            {
                carriedTool.Drop(playerCamera.transform.forward);
                carriedTool = null;
            }
        }
    }

    // Работа с физическими объектами (захват / бросок)
    void HandleGrabInput()
    {
        // A right click while holding something throws it along the view direction, scaled by
        // throwForce (6 by default).
        if (currentlyGrabbedObject != null && Input.GetKeyDown(grabKey))
        {
            // Бросок объекта вперёд по направлению взгляда
            Vector3 throwForceVector = playerCamera.transform.forward * throwForce;
            ReleaseGrabbedObject(throwForceVector);

            // Устанавливаем задержку на захват
            grabCooldownTimer = GRAB_COOLDOWN;
        }
    }

    void HandleRaycast()
    {
        // Viewport point (0.5, 0.5) is the screen centre. Only colliders on interactableLayer
        // within interactDistance are hit.
        Ray ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        bool hitObject = Physics.Raycast(ray, out hit, interactDistance, interactableLayer);

        // An empty prompt hides the text at the end. Each matching branch below overwrites it, so
        // the last matching check decides what is shown.
        string promptText = "";

        if (hitObject)
        {
            // Проверяем наличие клавиши-кейкапа
            KlickTokeycap tokeycap = hit.collider.GetComponent<KlickTokeycap>();
            if (tokeycap != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The key reacts to a left click and receives its own GameObject name.
                    tokeycap.Press(tokeycap.gameObject.name);
                }
            }

            // Проверяем наличие кнопки Enter
            Enter buttonEnter = hit.collider.GetComponent<Enter>();
            if (buttonEnter != null && Input.GetMouseButtonDown(0))
            {
                buttonEnter.Press();
            }

            // Проверяем наличие вращаемой ручки
            RotatableHandle rotatableHandle = hit.collider.GetComponent<RotatableHandle>();
            if (rotatableHandle != null)
            {
                promptText = "Зажмите [ЛКМ] и водите камерой по кругу";
                if (Input.GetMouseButtonDown(0))
                {
                    // The camera is passed to the handle when the click starts the interaction.
                    rotatableHandle.StartInteracting(playerCamera);
                }
            }

            // Кнопка температуры
            TemperatureButton temperatureBtn = hit.collider.GetComponent<TemperatureButton>();
            if (temperatureBtn != null)
            {
                promptText = "Нажмите [ЛКМ]";
                if (Input.GetMouseButtonDown(0))
                {
                    temperatureBtn.Press();
                }
            }

            // Шкаф
            Skaf skaf = hit.collider.GetComponent<Skaf>();
            if (skaf != null)
            {
                promptText = "Нажмите [ЛКМ]";
                if (Input.GetMouseButtonDown(0))
                {
                    skaf.Press();
                }
            }

            // Взаимодействие по клавише [E] для взлома двери
            BrokenDoorInteractable brokenDoor = hit.collider.GetComponent<BrokenDoorInteractable>();
            if (brokenDoor != null)
            {
                promptText = "Нажмите [E] для взлома двери";
                if (Input.GetKeyDown(KeyCode.E))
                {
                    brokenDoor.Interact();
                }
            }

            // ==========================================
            // ЗАДАНИЕ С ВИНТАМИ (ОТВЁРТКА)
            // ==========================================
            // Если навелись на отвёртку и рука свободна, то по E её можно взять
            ScrewdriverItem screwdriver = hit.collider.GetComponent<ScrewdriverItem>();
            // This is offered only while no screwdriver is carried. If any other item is in hand,
            // the prompt asks the player to drop it with G.
            if (screwdriver != null && carriedScrewdriver == null)
            {
                if (!IsHandOccupied)
                {
                    promptText = "Нажмите [E], чтобы взять отвёртку";
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        carriedScrewdriver = screwdriver;
                        // The slot is filled before PickUp, which receives the hand anchor.
                        screwdriver.PickUp(handHoldPoint);
                    }
                }
                else
                {
                    promptText = "Руки заняты! Нажмите [G], чтобы сбросить предмет";
                }
            }

            // ==========================================
            // ЗАДАНИЕ С ИНСТРУМЕНТАМИ и СВЯЗКОЙ ДВУХ ОБЪЕКТОВ
            // ==========================================
            // 1. Сбор специального инструмента
            ToolItem toolItem = hit.collider.GetComponent<ToolItem>();
            // Follows the same pattern as the screwdriver, with the prompt naming the item through
            // ToolName.
            if (toolItem != null && carriedTool == null)
            {
                if (!IsHandOccupied)
                {
                    promptText = "Нажмите [E], чтобы взять " + toolItem.ToolName;
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        carriedTool = toolItem;
                        toolItem.PickUp(handHoldPoint);
                    }
                }
                else
                {
                    promptText = "Руки заняты! Нажмите [G], чтобы сбросить предмет";
                }
            }

            // Выкручивание винта отвёрткой
            ScrewInteractable screw = hit.collider.GetComponent<ScrewInteractable>();
            // Screws that are already removed are skipped and show no prompt. While a screwdriver
            // is carried, either E or a left click unscrews.
            if (screw != null && !screw.IsUnscrewed)
            {
                if (carriedScrewdriver != null)
                {
                    promptText = "Нажмите [E] или [ЛКМ], чтобы выкрутить винт";
                    if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0))
                    {
                        screw.Unscrew();
                    }
                }
                else
                {
                    promptText = "Нужна отвёртка, чтобы выкрутить винт";
                }
            }

            // Открытие крышки
            CoverController cover = hit.collider.GetComponent<CoverController>();
            // Only closed covers react; IsUnlocked decides between the open prompt and the
            // screwed-shut message.
            if (cover != null && !cover.IsOpen)
            {
                if (cover.IsUnlocked)
                {
                    promptText = "Нажмите [E], чтобы открыть крышку";
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        cover.TryOpenCover();
                    }
                }
                else
                {
                    promptText = "Крышка плотно прикручена винтами";
                }
            }

            // 2. Применение инструмента (ЛКМ по связке)
            if (combiner != null && combiner.IsTarget(hit.collider.gameObject))
            {
                // The combiner decides which objects are its targets. A left click forwards the
                // hit object to it only while a special tool is carried.
                if (carriedTool != null)
                {
                    promptText = "Нажмите [ЛКМ], чтобы применить инструмент";
                    if (Input.GetMouseButtonDown(0))
                    {
                        combiner.TryClickTarget(hit.collider.gameObject);
                    }
                }
                else
                {
                    promptText = "Нужен специальный инструмент";
                }
            }
            // ==========================================

            if (!IsHandOccupied && hit.collider.CompareTag("Tool"))
            {
                // Picking up a Tool-tagged object needs an empty hand. Because of the else branch,
                // collecting and grabbing below are reachable only while such a tool is held.
                promptText = "Нажмите [E], чтобы взять инструмент";
                if (Input.GetKeyDown(pickupKey)) EquipTool(hit.collider.gameObject);
            }
            else if (heldTool != null)
            {
                if (hit.collider.CompareTag("Collectible"))
                {
                    promptText = "Нажмите [ЛКМ], чтобы втянуть";
                    if (Input.GetMouseButtonDown(0))
                    {
                        CollectibleItem collectible = hit.collider.GetComponent<CollectibleItem>();
                        // A collectible that is already being pulled is left alone. Otherwise it
                        // is pulled toward the hand anchor, or toward this transform if no anchor
                        // is set, and it also receives this component.
                        if (collectible != null && !collectible.IsPulling)
                            collectible.StartPulling(handHoldPoint != null ? handHoldPoint : transform, this);
                    }
                }
                // ==========================================
                // ФИЗИЧЕСКАЯ ЛОГИКА ЗАХВАТА (ТАЩИТЬ)
                // ==========================================
                else if (currentlyGrabbedObject == null && hit.collider.CompareTag("Grabbable"))
                {
                    promptText = "Нажмите [ПКМ], чтобы взять";
                    // Срабатывает по клавише ПКМ, если истекла задержка после броска
                    if (Input.GetKeyDown(grabKey) && grabCooldownTimer <= 0)
                    {
                        GrabbableObject grabbable = hit.collider.GetComponent<GrabbableObject>();
                        if (grabbable != null)
                        {
                            // The slot is filled before Grab, with the hold point falling back to
                            // this transform. The same player collider is passed again to Drop on
                            // release.
                            currentlyGrabbedObject = grabbable;
                            currentlyGrabbedObject.Grab(grabHoldPoint != null ? grabHoldPoint : transform, playerCollider);
                        }
                    }
                }
            }
        }

        // Обновляем UI
        if (!string.IsNullOrEmpty(promptText)) ShowPrompt(promptText);
        else HidePrompt();
    }

    void EquipTool(GameObject tool)
    {
        // Takes the tool out of physics so it can ride on the hand: the Rigidbody becomes
        // kinematic with collisions off, and the collider is disabled.
        heldTool = tool;

        // Отключаем физику подобранного инструмента
        Rigidbody toolRb = heldTool.GetComponent<Rigidbody>();
        if (toolRb != null)
        {
            toolRb.isKinematic = true;
            toolRb.detectCollisions = false;
        }

        Collider toolCol = heldTool.GetComponent<Collider>();
        if (toolCol != null) toolCol.enabled = false;

        // With zero local offset and rotation, the tool sits exactly on the hand anchor and moves
        // with it.
        heldTool.transform.SetParent(handHoldPoint);
        heldTool.transform.localPosition = Vector3.zero;
        heldTool.transform.localRotation = Quaternion.identity;
    }

    void DropTool()
    {
        // Undoes EquipTool. The tool is unparented first so physics moves it in world space, then
        // its collider and Rigidbody are restored.
        heldTool.transform.SetParent(null);

        Collider toolCol = heldTool.GetComponent<Collider>();
        if (toolCol != null) toolCol.enabled = true;

        Rigidbody toolRb = heldTool.GetComponent<Rigidbody>();
        if (toolRb != null)
        {
            // Включаем физику и толкаем объект вперёд
            toolRb.isKinematic = false;
            toolRb.detectCollisions = true;

            // Velocity is cleared before the impulse, so the push alone sets the speed. With
            // dropForwardForce 3, a 1 kg tool leaves at 3 m/s along the view.
            toolRb.linearVelocity = Vector3.zero;
            toolRb.AddForce(playerCamera.transform.forward * dropForwardForce, ForceMode.Impulse);
        }

        // Clearing the slot frees the hand for the next pickup.
        heldTool = null;
    }

    // ==========================================
    // ВСПОМОГАТЕЛЬНЫЕ МЕТОДЫ ФИЗИЧЕСКОГО ТАСКАНИЯ
    // ==========================================
    void ReleaseGrabbedObject(Vector3 force)
    {
        // Does nothing when nothing is grabbed. Otherwise the object is dropped with the given
        // force: zero for G, or the throw vector for right click.
        if (currentlyGrabbedObject != null)
        {
            currentlyGrabbedObject.Drop(force, playerCollider);
            currentlyGrabbedObject = null;
        }
    }

    /// <summary>
    /// Public hook that adds one to the count and refreshes the text, so a count of 4 becomes 5 out
    /// of maxCollectibles.
    /// </summary>
    public void OnCollectibleAbsorbed()
    {
        currentCount++;
        UpdateCounterUI();
    }

    void ShowPrompt(string message) { if (interactionPromptText != null) interactionPromptText.text = message; }
    /// <summary>
    /// Writes only when the text is not already empty, so idle frames do not reassign it every
    /// frame.
    /// </summary>
    void HidePrompt() { if (interactionPromptText != null && interactionPromptText.text != "") interactionPromptText.text = ""; }
    /// <summary>
    /// Shows the count against maxCollectibles, for example "Собрано: 5 / 100".
    /// </summary>
    void UpdateCounterUI() { if (counterText != null) counterText.text = $"Собрано: {currentCount} / {maxCollectibles}"; }
}
