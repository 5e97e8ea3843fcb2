/*
 * Clickable button: pressing sends a ButtonDown state with its id through e and raises the
 * animator's ButtonPressed flag, and releasing over the same collider sends ButtonUp and lowers
 * it.
 */
using UnityEngine;

public class Chnopf : MonoBehaviour
{
    [Space(10)]
    public int id;
    InteractionState pressed;
    InteractionState unpressed;
    [Space(10)]
    public InteractionEvent e;
    public Animator anim;

    void Start()
    {
        pressed = new InteractionState(Interaction.ButtonDown, id);
        unpressed = new InteractionState(Interaction.ButtonUp, id);
    }

    void OnMouseDown()
    {
        e.Invoke(pressed);
        anim.SetBool("ButtonPressed", true);
    }

    void OnMouseUpAsButton()
    {
        e.Invoke(unpressed);
        anim.SetBool("ButtonPressed", false);
    }
}
