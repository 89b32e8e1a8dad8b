// Stand-in for the touch-controls EasyButton: an on-screen button that, when the host presses it, sends its method name to its receiver.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
    // The method the press calls (e.g. "press_fire1"), wired by the set-up.
    public string pressDownMethod;
    // The object the press is sent to; when unset, the object handed in gameObject_auto_get.
    public GameObject pressDownReceiver;
    public GameObject gameObject_auto_get;
    // A disabled (cooling down) or hidden button ignores presses.
    public bool isEnable = true;
    public bool isVisible = true;

    public bool IsEnable { get { return isEnable; } set { isEnable = value; } }

    // Host call: a finger presses the button. Returns whether the press reached a receiver.
    public bool Press()
    {
        if (!enabled || !gameObject.activeInHierarchy || !isEnable || !isVisible) return false;
        GameObject receiver = pressDownReceiver != null ? pressDownReceiver : gameObject_auto_get;
        if (receiver == null || string.IsNullOrEmpty(pressDownMethod)) return false;
        Host.Send(receiver, pressDownMethod);
        return true;
    }
}
