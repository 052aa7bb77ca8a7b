/*
 * Turns keyboard and mouse state into the movement vector, look axes and action flags the
 * PlayerController base exposes. W, S, A and D each add a unit vector, so opposite keys cancel
 * out. The mouse axes are clamped to [-1, 1], optionally inverted, then scaled by a curve of their
 * own magnitude. Update polls the buttons each frame: mouse buttons set and clear the shoot and
 * repair flags, Q and E only raise colour flags, and Escape cuts a running ScrollingText show
 * short.
 */
using UnityEngine;

public class ComputerController : PlayerController
{
    [Header("Rotation")]
    [SerializeField]
    private bool invertY;

    /// <summary>
    /// Maps the clamped movement magnitude to a factor, 0.5 for tiny movements rising to 2.5 at
    /// magnitude 1.
    /// </summary>
    public AnimationCurve mouseSensitivityCurve = new AnimationCurve(new Keyframe(0f, 0.5f, 0f, 5f), new Keyframe(1f, 2.5f, 0f, 0f));
    [SerializeField] private ScrollingText text;

    public override Vector3 GetInputTranslationDirection()
    {
        Vector3 direction = new Vector3();
        if (Input.GetKey(KeyCode.W))
        {
            direction += Vector3.forward;
        }
        if (Input.GetKey(KeyCode.S))
        {
            direction += Vector3.back;
        }
        if (Input.GetKey(KeyCode.A))
        {
            direction += Vector3.left;
        }
        if (Input.GetKey(KeyCode.D))
        {
            direction += Vector3.right;
        }
        return direction;
    }

    public override Vector2 GetInputRotationAxes()
    {
        var xSpeed = Mathf.Clamp(Input.GetAxis("Mouse X"), -1f, 1f);
        // Mouse Y is negated unless invertY is set, so by default moving the mouse up gives a
        // negative y.
        var ySpeed = Mathf.Clamp(Input.GetAxis("Mouse Y"), -1f, 1f) * (invertY ? 1 : -1);
        var mouseMovement = new Vector2(xSpeed, ySpeed);
        var mouseSensitivityFactor = mouseSensitivityCurve.Evaluate(mouseMovement.magnitude);
        mouseMovement *= mouseSensitivityFactor;
        return mouseMovement;
    }

    protected override void ManageActionsInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RequestingShoot = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            RequestingShoot = false;
        }

        if (Input.GetMouseButtonDown(1))
        {
            RequestingRepair = true;
        }

        if (Input.GetMouseButtonUp(1))
        {
            RequestingRepair = false;
        }

        // These flags are only raised here; Ship clears them after acting, so each key press
        // changes colour once.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            RequestingColorIncrease = true;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            RequestingColorDecrease = true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape does nothing unless a scrolling routine is recorded.
            if (text.ScrollingRoutine != null)
            {
                text.StopCoroutine(text.ScrollingRoutine);
                text.StopShow();
            }
        }
    }

    void Update()
    {
        ManageActionsInput();
    }
}
