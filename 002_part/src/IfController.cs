/*
 * Keeps behaviour, or the whole object when none is set, enabled only while controller presence
 * matches connected. OnEnable turns it off on a mismatch, and ControllerCheck.OnController events
 * switch it either way. The static subscription is removed in OnDestroy.
 */
using UnityEngine;

public class IfController : MonoBehaviour
{
    public MonoBehaviour behaviour;
    public bool connected = true;

    void Awake()
    {
        ControllerCheck.OnController += HandleOnController;
    }

    void HandleOnController(bool connected)
    {

        // Unity's null check catches a destroyed object that is still subscribed.
        if (gameObject == null)
        {
            ControllerCheck.OnController -= HandleOnController;
            return;
        }

        if (behaviour != null)
        {
            behaviour.enabled = connected == this.connected;
        }
        else
        {
            gameObject.SetActive(connected == this.connected);
        }
    }

    void OnEnable()
    {
        var comp = ControllerCheck.hasController;
        if (!connected)
            comp = !comp;
        if (!comp)
        {
            if (behaviour != null)
                behaviour.enabled = false;
            else
                gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        ControllerCheck.OnController -= HandleOnController;
    }
}
