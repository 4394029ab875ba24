/*
 * Drags the player object with a single pointer. The drag start records the object's local
 * position and the press point. Each drag event then moves the object by the world-space offset
 * between the current pointer and that press point, and clamps it into the boundary collider's
 * bounds. ResetPressPosition re-bases both anchors mid-drag from the current touch or mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerMove : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    private Vector3 startPosition;
    private int pointerID = -1;
    public Vector3 movedVector;
    public Vector2 pressPosition;
    public BoxCollider2D boundary;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = DataManager.instance.playerObject.transform.localPosition;
        pressPosition = eventData.pressPosition;
        pointerID = eventData.pointerId;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Events from other fingers are ignored, so a second touch cannot take over the drag.
        if (eventData.pointerId != pointerID)
        {
            return;
        }
        movedVector = Camera.main.ScreenToWorldPoint(eventData.position) - Camera.main.ScreenToWorldPoint(pressPosition);
        DataManager.instance.playerObject.transform.localPosition = movedVector + startPosition;
        if (boundary.bounds.SqrDistance(DataManager.instance.playerObject.transform.localPosition) >= 0)
        {
            // ClosestPoint returns a point inside the bounds unchanged, so only positions outside
            // are pulled to the edge.
            DataManager.instance.playerObject.transform.localPosition = boundary.bounds.ClosestPoint(DataManager.instance.playerObject.transform.localPosition);
        }
    }

    public void ResetPressPosition()
    {
        startPosition = DataManager.instance.playerObject.transform.localPosition;
        if (Application.isMobilePlatform)
        {
            // pointerID is the dragging finger's ID, not its index in the touch list.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == pointerID)
                {
                    pressPosition = Input.GetTouch(i).position;
                }
            }
        }
        else
        {
            pressPosition = Input.mousePosition;
        }
    }
}
