/*
 * Zooms a UI element with the scroll wheel, scaling it evenly between its starting scale and
 * maxZoom times that scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIZoomImage_v01 : MonoBehaviour, IScrollHandler
{
    [SerializeField]
    private float zoomSpeed = 0.1f;

    [SerializeField]
    private float maxZoom = 10f;

    private Vector3 initialScale;

    private void Awake()
    {
        initialScale = transform.localScale;
    }

    public void OnScroll(PointerEventData eventData)
    {
        // With scale 1, a scroll of +1 and zoomSpeed 0.1, the scale becomes 1.1. Scrolling down at
        // scale 1 stays at 1 after the clamp, and each axis is clamped separately.
        Vector3 desiredScale = (Vector3.one * (eventData.scrollDelta.y * zoomSpeed));
        Vector3 finalScale = transform.localScale + desiredScale;

        finalScale = ClampDesiredScale(finalScale);

        transform.localScale = finalScale;
    }

    private Vector3 ClampDesiredScale(Vector3 desiredScale)
    {
        desiredScale = Vector3.Max(initialScale, desiredScale);
        desiredScale = Vector3.Min(initialScale * maxZoom, desiredScale);
        return desiredScale;
    }
}
