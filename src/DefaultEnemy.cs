/*
 * Steers toward the chosen station each frame and deals a fixed hit to it on contact, then removes
 * itself. The base Enemy picks and refreshes targetStation, so Update runs the base first and only
 * chases while a target exists. Bumping a Ship ends the collision check with no effect.
 */
using UnityEngine;

public class DefaultEnemy : Enemy
{
    [SerializeField] private float moveSpeed = 5;

    [SerializeField] private float damageOnStations = 2;

    protected override void Start()
    {
        base.Start();
    }

    private void ChaseStationTick()
    {
        SmoothRotationTick(targetStation.transform.position);
        TranslationTick();
    }

    private void SmoothRotationTick(Vector3 targetPoint)
    {
        var targetRotation = Quaternion.LookRotation(targetPoint - transform.position);
        // Slerp by 2*deltaTime covers about 3% of the remaining angle per frame at 60 fps, so the
        // turn slows as the facing nears the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 2f * Time.deltaTime);
    }

    private void TranslationTick()
    {
        transform.Translate(0, 0, moveSpeed * Time.deltaTime);
    }

    protected override void Update()
    {
        base.Update();

        if (targetStation != null)
            ChaseStationTick();
    }

    void OnCollideWithStation(Collision col, Station s)
    {
        s.TakeDamage(damageOnStations);
        Destroy(gameObject);
    }

    void OnCollideWithPlayer(Collision col, Ship s)
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        var station = collision.gameObject.GetComponent<Station>();
        if (station != null)
        {
            OnCollideWithStation(collision, station);
            return;
        }

        var ship = collision.gameObject.GetComponent<Ship>();
        if (ship != null)
        {
            OnCollideWithPlayer(collision, ship);
            return;
        }
    }
}
