using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private float aliveTime;

    float timer;

    /// <summary>
    /// Only enemies stop a bullet, and each hit deals 1 damage.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        var enemy = col.GetComponent<Enemy>();
        if (enemy != null)
        {
            enemy.TakeDamage(1);
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        timer = aliveTime;   
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along local forward, which Ship aims with LookAt.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        timer -= Time.deltaTime;

        // Expires after aliveTime whether or not it hits.
        if (timer <= 0)
            Destroy(this.gameObject);
    }
}
