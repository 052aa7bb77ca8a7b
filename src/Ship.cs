/*
 * The player ship reads the PlayerController each frame to steer, fire twin bullets on a cooldown
 * and run the repair ray from one of three colour gauges. Update runs movement, combat, repair and
 * then the UI bars, in that order. Gauges are indexed by GameColor, so repairGauge, repairBars and
 * the enum must line up on indices 0 to 2. Touching a ResourceMaterial refills the gauge of that
 * resource's colour.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
    [SerializeField]
    private PlayerController controller;
    public PlayerController Controller => controller;

    [Header("Movement")]
    [SerializeField]
    private float defaultSpeed;

    public bool IsBoosting => false;

    private float targetYaw;
    private float targetPitch;
    private float targetRoll;
    private Vector2 initialRotation;

    /// <summary>
    /// Static, so it is shared by every Ship; it is true only while no sideways input is held.
    /// </summary>
    public static bool IsRotating;

    private void MovementUpdate()
    {
        // Rotation
        {
            Vector2 rotationAxes = controller.GetInputRotationAxes();
            // Yaw and pitch accumulate the raw mouse axes; one frame at full horizontal
            // deflection, factor 2.5, turns the target by 2.5 degrees.
            targetYaw += rotationAxes.x;
            targetPitch += rotationAxes.y;
            Vector3 direction = controller.GetInputTranslationDirection().normalized;
            // Sideways input banks the ship 45 degrees against its direction: D gives x > 0 and a
            // roll of -45.
            if(direction.x > 0)
            {
                targetRoll = -45;
                IsRotating = false;
            }
            else if(direction.x < 0)
            {
                targetRoll = 45;
                IsRotating = false;
            }
            else
            {
                targetRoll = 0;
                IsRotating = true;
            }

            // Normalizing keeps diagonal movement at defaultSpeed instead of about 1.41 times it;
            // Translate moves in the ship's local space.
            transform.Translate(defaultSpeed * Time.deltaTime * direction);

            Quaternion newTarget = new Quaternion();
            newTarget.eulerAngles = new Vector3(targetPitch, targetYaw, targetRoll);

            // Lerp by deltaTime eases toward the target orientation, closing about 1/60 of the gap
            // per frame at 60 fps.
            transform.rotation = Quaternion.Lerp(transform.rotation, newTarget, Time.deltaTime);
        }
    }

    [Header("Combat")]
    [SerializeField]
    private Bullet bulletPrefab;
    [SerializeField]
    private Transform sBulletSpawners;
    private Transform sBulletSpawnerLeft;
    private Transform sBulletSpawnerRight;
    [SerializeField]
    private float cooldownTime;
    private float cooldownTimer;

    [SerializeField]
    private Transform shootTarget;

    bool isShooting;

    private void Shoot()
    {
        var bullet1 = Instantiate(bulletPrefab, sBulletSpawnerLeft.position, sBulletSpawnerLeft.rotation);
        var bullet2 = Instantiate(bulletPrefab, sBulletSpawnerRight.position, sBulletSpawnerRight.rotation);

        // Both bullets aim at shootTarget, so their paths converge there, since Bullet moves along
        // its local forward.
        bullet1.transform.LookAt(shootTarget);
        bullet2.transform.LookAt(shootTarget);
    }

    private void CombatUpdate()
    {
        // Firing resets the timer to cooldownTime, so one pair fires at most every cooldownTime
        // seconds, or every frame if that is zero.
        if (cooldownTimer > 0)
            cooldownTimer -= Time.deltaTime;

        if (controller.RequestingShoot)
        {
            if (cooldownTimer <= 0)
            {
                if (!isShooting)
                {
                    // CannonOn plays once when firing starts and CannonOff once on release, not
                    // once per shot.
                    isShooting = true;
                    AudioManager.Instance.Play("CannonOn");
                }
                Shoot();
                cooldownTimer = cooldownTime;
            }
        }
        else if (isShooting)
        {
            isShooting = false;
            AudioManager.Instance.Play("CannonOff");
        }
    }

    [SerializeField]
    private RepairRay repairer;
    public bool isRepairing;
    [SerializeField]
    private float maxRepairGauge;
    public float MaxRepairGauge => maxRepairGauge;
    [SerializeField]
    public float repairCost;
    [SerializeField]
    private float[] repairGauge;
    /// <summary>
    /// Reads and writes the gauge of the selected colour, clamped to 0..maxRepairGauge; with a max
    /// of 100, setting 130 stores 100 and setting -5 stores 0.
    /// </summary>
    public float RepairGauge
    {
        get => repairGauge[(int)RepairGaugeColor];
        set
        {
            if (value <= 0)
            {
                repairGauge[(int)RepairGaugeColor] = 0;
                return;
            }

            if (value <= maxRepairGauge)
            {
                repairGauge[(int)RepairGaugeColor] = value;
                return;
            }

            repairGauge[(int)RepairGaugeColor] = maxRepairGauge;
        }
    }
    public GameColor RepairGaugeColor;
    [SerializeField] private FillBar[] repairBars;

    private void RepairUpdate()
    {
        // With the selected gauge empty, the ray switches off even while the button is held and
        // restarts only after a refill.
        if (RepairGauge > 0)
        {
            if (controller.RequestingRepair)
            {
                if (!isRepairing)
                {
                    repairer.StartRepair();
                    isRepairing = true;
                }
            }
            else if(isRepairing)
            {
                repairer.StopRepair();
                isRepairing = false;
            }

            if (isRepairing)
            {
                // Drains repairCost per second while the ray runs; RepairRay applies the same rate
                // per physics step to stations it touches.
                RepairGauge -= (repairCost * Time.deltaTime);
            }
        }
        else if (isRepairing)
        {
            repairer.StopRepair();
            isRepairing = false;
        }

        if (controller.RequestingColorIncrease)
        {
            // Cycles through three colours: from 2, +1 gives 0.
            RepairGaugeColor = (GameColor)(((int)RepairGaugeColor + 1) % 3);
            controller.RequestingColorIncrease = false;
            repairer.ChangeColor(RepairGaugeColor);
        }
        if (controller.RequestingColorDecrease)
        {
            // The +3 keeps the operand non-negative, so from 0 this gives 2 rather than -1.
            RepairGaugeColor = (GameColor)(((int)RepairGaugeColor - 1 + 3) % 3);
            controller.RequestingColorDecrease = false;
            repairer.ChangeColor(RepairGaugeColor);
        }
    }

    void RepairBarUpdate()
    {
        for (int i = 0; i < repairBars.Length; i++)
        {
            // Bars match gauges by index, so repairBars must not be longer than repairGauge.
            repairBars[i].Amount = repairGauge[i];
            // The selected bar is found by colour, so each bar's Color must equal GetRGB of its
            // gauge's colour to highlight.
            repairBars[i].isSelected = RepairGaugeColor.GetRGB() == repairBars[i].Color;
        }

    }
    public float GetSpecificRepairGaugeAmount(GameColor color)
    {
        return repairGauge[(int)color];
    }

    private void OnCollisionEnter(Collision col)
    {
        var resource = col.transform.GetComponent<ResourceMaterial>();
        if(resource != null)
        {
            // Bypasses the setter, so the pickup goes to the resource's colour, not the selected one,
            // and is capped at maxRepairGauge.
            repairGauge[(int)resource.Color] = Mathf.Min(repairGauge[(int)resource.Color] + resource.Amount, maxRepairGauge);
            Destroy(resource.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Seeding the targets from the starting orientation keeps the first Lerp from swinging the
        // ship to zero pitch and yaw.
        initialRotation = transform.rotation.eulerAngles;
        targetPitch = initialRotation.x;
        targetYaw = initialRotation.y;

        // sBulletSpawners must have children named Left and Right.
        sBulletSpawnerLeft = sBulletSpawners.Find("Left").transform;
        sBulletSpawnerRight = sBulletSpawners.Find("Right").transform;

        // Every gauge starts full.
        for (int i = 0; i < repairGauge.Length; i++)
        {
            repairGauge[i] = maxRepairGauge;
        }

        repairer.ChangeColor(RepairGaugeColor);

        for (int i = 0; i < repairBars.Length; i++)
        {
            repairBars[i].Amount = repairGauge[i];
            repairBars[i].MaxAmount = maxRepairGauge;
        }
    }

    // Update is called once per frame
    void Update()
    {
        MovementUpdate();
        CombatUpdate();
        RepairUpdate();
        RepairBarUpdate();
    }
}
