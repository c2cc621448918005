/*
 * Moves a first-person character each frame from mouse and keyboard input, with jumping and
 * gravity applied through a CharacterController. All input is ignored while
 * SimpleIntroScreen.IsOpen is set or time is paused.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public CharacterController controller;
    public Transform playerCamera;
    public Transform groundCheck;

    public float speed = 12f;
    public float gravity = -9.81f;
    public float jumpHeight = 3f;
    public float groundDistance = 0.4f;
    public LayerMask groundMask;

    float xRotation = 0f;

    Vector3 velocity;
    bool isGrounded;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        if (SimpleIntroScreen.IsOpen || Time.timeScale == 0f) return;

        // Проверка поверхности
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            // A small downward speed keeps the controller pressed onto the ground, so falling
            // speed does not build up while standing.
            velocity.y = -2f;
        }

        // Взгляд с учётом чувствительности
        float mouseX = Input.GetAxis("Mouse X") * SettingsManager.MouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * SettingsManager.MouseSensitivity;

        xRotation -= mouseY;
        // Pitch is kept on the camera and clamped to ±90 degrees, while yaw turns the whole body.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        playerCamera.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        transform.Rotate(Vector3.up * mouseX);

        // Ходьба
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        // Объединение векторов движения для плавного движения
        Vector3 move = transform.right * x + transform.forward * z;
        move = Vector3.ClampMagnitude(move, 1f);
        // Diagonal input is clamped to length 1, and the step is halved, so a speed of 12 moves 6
        // units per second.
        controller.Move(move * speed * Time.deltaTime/2);

        // Прыжок
        if (Input.GetButtonDown("Jump") && isGrounded)
        {
            // This is the takeoff speed needed to reach jumpHeight: sqrt(3 × 2 × 9.81) ≈ 7.7 units
            // per second.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        // Гравитация (падение)
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
    }
}
