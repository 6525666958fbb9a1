/*
 * Gives spawn positions within _radius of this point horizontally, at its height, and draws that
 * radius in red in the editor.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField] private float _radius = 4;

    private Transform _transform;

    private void Awake()
    {
        _transform = gameObject.transform;
    }

    public Vector3 GetRandomPoint()
    {
        // The y of the sphere sample is dropped at the next step, so the point lies within a flat
        // disc. The transform is cached in Awake, which must run first.
        Vector3 pointPosition = Random.insideUnitSphere * _radius;

        pointPosition += _transform.position;
        pointPosition.y = _transform.position.y;

        return pointPosition;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(gameObject.transform.position, _radius);
    }
}
