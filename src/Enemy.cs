/*
 * Base for enemies: keeps health within its bounds through the Health setter and picks a random
 * living station as its target. On death it may drop a resource, then raises OnEnemyDeath and
 * destroys itself. Subclasses call the virtual Start and Update first so targetStation stays
 * current.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public static event System.Action<Enemy> OnEnemyDeath;

    public float Health
    {
        get => health;
        set
        {
            // Any value at or below zero kills instead of being stored, so the field never holds
            // zero or less.
            if (value <= 0)
            {
                Die();
                return;
            }

            if (value > MaxHealth)
            {
                health = MaxHealth;
                return;
            }

            health = value;
        }
    }

    public float MaxHealth => maxHealth;

    [SerializeField] private float health;

    [SerializeField] private float maxHealth;

    [SerializeField] private ResourceMaterial[] materials;

    protected GameColor targetColor;
    protected Station targetStation;

    private bool isDead;

    protected virtual void OnDamageTaken(float dmg)
    {
    }

    public void Die()
    {
        // The object stays until the end of the frame, so later hits in it must not kill again.
        if (isDead)
            return;
        isDead = true;

        // Random.value above 0.4 gives about a 60% drop chance; integer Range(0, 3) picks index 0,
        // 1 or 2, so materials needs at least three entries.
        var dropRoll = Random.value;

        if (dropRoll > 0.4)
        {
            dropRoll = Random.Range(0, 3);
            Instantiate(materials[(int)dropRoll], transform.position, transform.rotation);
        }

        OnEnemyDeath?.Invoke(this);
        Destroy(gameObject);
    }

    public void TakeDamage(float dmg)
    {
        Health -= dmg;
        OnDamageTaken(dmg);
    }

    void SetTarget()
    {
        var stations = new List<Station>();
        // Dead stations are filtered out; with none left the enemy removes itself.
        stations.AddRange(FindObjectsOfType<Station>().Where(st => st.Alive));
        if (stations.Count == 0)
        {
            Destroy(gameObject);
            return;
        }

        targetStation = stations[Random.Range(0, stations.Count)];
        targetColor = targetStation.Color;
    }

    protected virtual void Start()
    {
        // Objects on the enemy's own layer pass through each other.
        Physics.IgnoreLayerCollision(gameObject.layer, gameObject.layer, true);
        // Assigning health to itself runs the setter once, capping an inspector value above
        // maxHealth and killing an enemy set to zero or less.
        Health = Health;
        SetTarget();
    }

    protected virtual void Update()
    {
        // Start leaves no target when no station was alive.
        if (targetStation == null || !targetStation.Alive)
        {
            SetTarget();
        }
    }
}
