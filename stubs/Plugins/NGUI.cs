// Stand-in for NGUI's widgets: labels, buttons, checkboxes, sprites, panels and the UI camera; a click arrives as the messages OnPress(true), OnPress(false), OnClick.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }
public class UIButton : MonoBehaviour { }
public class UIPanel : MonoBehaviour { }
public class UISprite : MonoBehaviour { }
public class UISlicedSprite : UISprite { }
public class UITexture : MonoBehaviour { public Material material; }
public class UIDraggablePanel : MonoBehaviour { public void ResetPosition() { } }

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    protected void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) send();
    }

    protected void OnClick()
    {
        if (trigger == Trigger.OnClick) send();
    }

    void send()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
            (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked = true;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    protected void OnClick()
    {
        if (!enabled) return;
        isChecked = !isChecked;
        if (!string.IsNullOrEmpty(functionName))
            (eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICamera : MonoBehaviour
{
    static UICamera current;

    /// <summary>
    /// This is the camera of the last UICamera to wake, not, as in NGUI, the camera handling the
    /// current event.
    /// </summary>
    public static Camera currentCamera { get { return current != null ? current.GetComponent<Camera>() : null; } }

    protected void Awake() { current = this; }
}
