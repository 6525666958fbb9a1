/*
 * Spins a target around its y axis while this UI element is held down, in a direction chosen by
 * isLeft.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotaterButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] bool isLeft;
    [SerializeField] Transform rotateObject;
    [SerializeField] float rotateSpeed = 1;

    bool isPressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
    }

    void Update()
    {
        if (isPressed)
        {
            // Turns rotateSpeed degrees per second, positive for the left button and negative
            // otherwise.
            if (isLeft)
                rotateObject.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
            else
                rotateObject.Rotate(Vector3.up * -rotateSpeed * Time.deltaTime);
        }
    }
}
