using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen controls of the mobile controller. The controls are child objects (the buttons
/// "Sprinting" and "Jumping", the joystick "JoystickLeft"); the UI's pointer events say which one
/// was touched and where.
/// </summary>
public class SC_MobileControls : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public static SC_MobileControls instance;

    // The drag distance that gives the joystick its full length of 1.
    public float joystickRadius = 50f;

    // The pointer that holds each control, by the control's name.
    private Dictionary<string, PointerEventData> heldControls = new Dictionary<string, PointerEventData>();
    private Dictionary<string, int> pressedFrames = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        string control = eventData.pointerPressRaycast.gameObject.name;
        heldControls[control] = eventData;
        pressedFrames[control] = Time.frameCount;
    }

    public void OnDrag(PointerEventData eventData)
    {
        heldControls[eventData.pointerPressRaycast.gameObject.name] = eventData;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        heldControls.Remove(eventData.pointerPressRaycast.gameObject.name);
    }

    public bool GetMobileButton(string buttonName)
    {
        return heldControls.ContainsKey(buttonName);
    }

    public bool GetMobileButtonDown(string buttonName)
    {
        return heldControls.ContainsKey(buttonName) && pressedFrames[buttonName] == Time.frameCount;
    }

    public Vector2 GetJoystick(string joystickName)
    {
        if (!heldControls.ContainsKey(joystickName))
        {
            return Vector2.zero;
        }
        Vector2 offset = (heldControls[joystickName].position - heldControls[joystickName].pressPosition) / joystickRadius;
        return offset.magnitude > 1f ? offset.normalized : offset;
    }
}
