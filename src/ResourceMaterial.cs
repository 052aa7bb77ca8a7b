/*
 * A pickup of one colour and amount that tumbles and jitters along a random diagonal each frame
 * until the Ship collects it.
 */
using UnityEngine;

public class ResourceMaterial : MonoBehaviour
{
    public GameColor Color;
    [SerializeField]
    public float Amount;

    void Update()
    {
        transform.Rotate(new Vector3(20, 5, 7) * Time.deltaTime);
        transform.Translate(Vector3.one * Time.deltaTime * Random.Range(-1f, 1f));
    }
}
