/*
 * Defines the input kinds and the payload, a kind plus a control id, that controls send through a
 * serializable UnityEvent so listeners can be wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public enum Interaction { ButtonDown, ButtonUp , Clockwise, Counterclockwise, LeverUp, LeverDown}
[System.Serializable] public class InteractionState
{
    public Interaction interact;
    public int id;
    public InteractionState(Interaction _interact, int _id)
    {
        interact = _interact;
        id = _id;
    }
}
[System.Serializable] public class InteractionEvent : UnityEvent<InteractionState> { }
