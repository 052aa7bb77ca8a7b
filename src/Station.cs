using UnityEngine;

/// <summary>
/// A coloured station that enemies attack and the repair ray of its colour heals.
/// </summary>
public class Station : MonoBehaviour
{
    public static event System.Action<Station> OnStationDestruction;

    public GameColor Color;

    [SerializeField] private float health;

    [SerializeField] private float maxHealth;

    public float Health => health;

    public bool Alive => health > 0;

    public void TakeDamage(float dmg)
    {
        // A dead station takes no more damage, so the event fires once.
        if (!Alive)
            return;

        health -= dmg;
        if (health <= 0)
        {
            health = 0;
            OnStationDestruction?.Invoke(this);
        }
    }

    /// <summary>
    /// Heals a live station by amount, up to maxHealth, only when color is its own.
    /// </summary>
    public bool TryRepair(GameColor color, float amount)
    {
        if (!Alive || color != Color)
            return false;

        health = Mathf.Min(health + amount, maxHealth);
        return true;
    }
}
