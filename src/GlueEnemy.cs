/*
 * An enemy that flies toward a fixed point on its target station's collider, then sticks to it. On
 * first contact it freezes its Rigidbody, stops chasing and deals a hit. While contact lasts it
 * keeps draining the station. The aim point is the spot on the collider closest to the enemy's
 * position after Start shifts it by 0 to 9 units on each axis. Because the point is set only once,
 * a later retarget in the base Update does not move it.
 */
using UnityEngine;

public class GlueEnemy : Enemy
{
    [SerializeField] private float moveSpeed = 5;

    [SerializeField] private float damageOnStations = 2;

    private bool isChasing = true;

    private Vector3 target;

    private void ChaseStationTick()
    {
        SmoothRotationTick(target);
        TranslationTick();
    }

    private void SmoothRotationTick(Vector3 targetPoint)
    {
        var targetRotation = Quaternion.LookRotation(targetPoint - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 2f * Time.deltaTime);
    }

    private void TranslationTick()
    {
        transform.Translate(0, 0, moveSpeed * Time.deltaTime);
    }

    void OnCollideWithStation(Collision collision, Station s)
    {
        isChasing = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Besides this contact hit, OnCollisionStay adds damageOnStations per second, scaled by
        // the physics step.
        s.TakeDamage(damageOnStations);
    }

    private void OnCollisionEnter(Collision collision)
    {
        var station = collision.gameObject.GetComponent<Station>();
        if (station != null)
        {
            OnCollideWithStation(collision, station);
        }
    }

    void OnCollisionStay(Collision col)
    {
        var station = col.gameObject.GetComponent<Station>();
        if (station != null)
        {
            station.TakeDamage(damageOnStations * Time.fixedDeltaTime);
        }
    }

    protected override void Start()
    {
        base.Start();

        transform.position += new Vector3(UnityEngine.Random.Range(0, 10),
            UnityEngine.Random.Range(0, 10),
            UnityEngine.Random.Range(0, 10));

        if (targetStation != null)
            target = targetStation.GetComponent<Collider>().ClosestPoint(transform.position);
    }

    protected override void Update()
    {
        base.Update();

        if (isChasing)
            ChaseStationTick();
    }
}
