using UnityEngine;

// Interprets the player's input and translates to
// in-game actions and data, to which the 'Ship' can act.
public abstract class PlayerController : MonoBehaviour
{
    [Header("")]
    [SerializeField]
    private Ship ship;

    // Gets the direction to where the ship should translate.
    public abstract Vector3 GetInputTranslationDirection();

    // Gets the 2-dimensional vector which defines the planar rotation axes for the ship.
    public abstract Vector2 GetInputRotationAxes();

    // Actions
    public bool RequestingShoot { get; set; }
    /// <summary>
    /// Held while the button is down. The colour requests are single presses that the Ship clears.
    /// </summary>
    public bool RequestingRepair { get; set; }
    public bool RequestingColorIncrease { get; set; }
    public bool RequestingColorDecrease { get; set; }
    /// <summary>
    /// Subclasses call this each frame to refresh the request flags.
    /// </summary>
    protected abstract void ManageActionsInput();

    void Start()
    {
        // Locked and hidden for mouse look.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
