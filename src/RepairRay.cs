/*
 * Drives the repair particle effect. While the Ship reports repairing, it repairs touched stations
 * in the ship's selected colour, scaled by the physics step.
 */
using UnityEngine;

public class RepairRay : MonoBehaviour
{
    [SerializeField]
    private Ship ship;

    private void OnTriggerStay(Collider col)
    {
        var station = col.GetComponent<Station>();
        if (station != null)
        {
            // The gauge cost is paid in Ship.RepairUpdate; this side only applies the repair.
            if (ship.isRepairing)
            {
                station.TryRepair(ship.RepairGaugeColor, ship.repairCost * Time.fixedDeltaTime);
            }
        }
    }

    public void ChangeColor(GameColor color)
    {
        var main = GetComponent<ParticleSystem>().main;
        main.startColor = color.GetRGB();
    }

    public void StartRepair()
    {
        GetComponent<ParticleSystem>().Play();
    }

    public void StopRepair()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}
