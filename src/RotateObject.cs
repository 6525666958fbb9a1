using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField] private float speed = 1;

    // Update is called once per frame
    void Update()
    {
        // Spins about the local Z axis at speed degrees per second.
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
