/*
 * Eases this object toward a point 10 units behind and 2 above the target, and toward its
 * rotation, closing 5*deltaTime of the gap each frame.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, target.transform.position - target.transform.forward * 10 + target.transform.up * 2, 5 * Time.deltaTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.transform.rotation, 5 * Time.deltaTime);
    }
}
