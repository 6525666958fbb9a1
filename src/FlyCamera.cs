using UnityEngine;

/// <summary>
/// Free camera for cinematic shots: WASD moves, Space and Left Ctrl rise and sink, the arrow keys
/// turn.
/// </summary>
public class FlyCamera : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float turnSpeed = 60f;

    private void Update()
    {
        var t = transform;
        var move = new Vector3(Axis(KeyCode.D, KeyCode.A), Axis(KeyCode.Space, KeyCode.LeftControl), Axis(KeyCode.W, KeyCode.S));
        t.position = t.TransformPoint(move * (moveSpeed * Time.deltaTime));
        t.eulerAngles += new Vector3(Axis(KeyCode.DownArrow, KeyCode.UpArrow), Axis(KeyCode.RightArrow, KeyCode.LeftArrow), 0) * (turnSpeed * Time.deltaTime);
    }

    private static float Axis(KeyCode plus, KeyCode minus)
    {
        return (Input.GetKey(plus) ? 1f : 0f) - (Input.GetKey(minus) ? 1f : 0f);
    }
}
