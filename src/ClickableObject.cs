/*
 * Fires OnClick when a mouse press or finished touch lands on this object's 2D collider. Each
 * frame it turns the screen point into a world point and raycasts along the camera's forward axis.
 * The first collider hit must belong to this GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClickableObject : MonoBehaviour
{
    public UnityEvent OnClick;

    private void Update()
    {
        Vector2 posClick = DetectedClickPosition();

        // Vector2.zero is what DetectedClickPosition returns when no click happened this frame.
        if (posClick != Vector2.zero)
        {
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(posClick);
            RaycastHit2D hit = Physics2D.Raycast(worldPoint, Camera.main.transform.forward);

            if (hit.collider != null && hit.collider.gameObject == gameObject)
            {
                if (OnClick != null)
                    OnClick.Invoke();
            }
        }
    }

    private Vector2 DetectedClickPosition()
    {
        // A mouse click counts on the press, but a touch counts only when the first finger lifts.
        if (Input.mousePresent && Input.GetMouseButtonDown(0))
        {
            return Input.mousePosition;
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                return touch.position;
            }
        }

        return Vector2.zero;
    }
}
