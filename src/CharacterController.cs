/*
 * Moves a 2D character along one axis at a time from input axes, picks a walk or idle animation
 * from the resulting input, and clamps the character inside the camera's view. Each frame, Update
 * runs input, animation and clamping in that order, because the animator reads the axis values
 * that input handling has just zeroed. Screen bounds and collider extents are read once in Start,
 * so a later resize or collider change is not picked up.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Animator animator; 
    [SerializeField] private BoxCollider2D CharacterCollider;
    [SerializeField] private float moveSpeed = 5f;
    private float horizontalInput;
    private float verticalInput;
    private Vector2 moveVelocity;

    private Vector2 screenBounds;
    private float objectWidth;
    private float objectHeight;

    private void Start()
    {
        InitializeScreenBounds();
    }

    private void InitializeScreenBounds()
    {
        // The top-right screen corner in world space; negating it gives the bottom-left only when
        // the camera is centred on the world origin.
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        objectWidth = CharacterCollider.bounds.extents.x;
        objectHeight = CharacterCollider.bounds.extents.y;
    }

    private void Update()
    {
        HandleMovementInput();
        UpdateAnimator();
        LimitToScreenBounds();
    }

    private void HandleMovementInput()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");

        // The dominant axis wins and ties go vertical. With moveSpeed 5, input (0.6, 0.3) gives
        // velocity (5, 0). Zero input gives a zero vector, which normalizes to zero and stops the
        // body.
        if (Mathf.Abs(horizontalInput) > Mathf.Abs(verticalInput))
        {
            moveVelocity = new Vector2(horizontalInput, 0).normalized * moveSpeed;
            verticalInput = 0;
        }
        else
        {
            moveVelocity = new Vector2(0, verticalInput).normalized * moveSpeed;
            horizontalInput = 0;
        }

        rb.velocity = moveVelocity;
    }

    private void UpdateAnimator()
    {
        // Any vertical movement uses the same branch as moving right, so only a pure leftward
        // input selects the second rotation.
        if (horizontalInput > 0 || verticalInput != 0)
        {
            transform.rotation = new Quaternion(0, 0, 0, 0);
            animator.Play("Rogue_walk_01");
        }
        else if (horizontalInput < 0)
        {
            transform.rotation = new Quaternion(0, 180, 0, 0);
            animator.Play("Rogue_walk_01");
        }
        else if (horizontalInput == 0 && verticalInput == 0)
        {
            animator.Play("Rogue_idle_01");
        }
    }

    private void LimitToScreenBounds()
    {
        Vector3 viewPosition = transform.position;
        // Example: bounds x 8.9 and half-width 0.5 keep x within -8.4 to 8.4, so the collider's
        // edge stays on screen.
        viewPosition.x = Mathf.Clamp(viewPosition.x, screenBounds.x * -1 + objectWidth, screenBounds.x - objectWidth);
        viewPosition.y = Mathf.Clamp(viewPosition.y, screenBounds.y * -1 + objectHeight, screenBounds.y - objectHeight);
        transform.position = viewPosition;
    }
}
