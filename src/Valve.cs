/*
 * Turns circular mouse drags around the valve's screen position into rotation about its local z
 * axis, and reports Clockwise or Counterclockwise with its id after 330 degrees of net turning in
 * one direction. OnMouseDown resets the count and the reference angle that each drag frame
 * measures from.
 */
using UnityEngine;
using UnityEngine.UI;

public class Valve : MonoBehaviour
{
    [Space(10)]
    public int id;
    InteractionState clockwise;
    InteractionState counterclockwise;
    [Space(10)]
    float prevAngle;
    float angularSpeed;
    public float maxSpeed;
    float angleSum;

    public InteractionEvent e;

    // Start is called before the first frame update
    void Start()
    {
        clockwise = new InteractionState(Interaction.Clockwise, id);
        counterclockwise = new InteractionState(Interaction.Counterclockwise, id);
    }

    void OnMouseDown()
    {
        angleSum = 0;
        Vector3 dir = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
        // Atan2(x, y) measures from screen-up with clockwise positive, so a point right of centre
        // reads 90 and positive sums mean clockwise on screen.
        prevAngle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
    }

    void OnMouseDrag()
    {
        Vector3 position = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 dir = Input.mousePosition - position;

        float newAngle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg; // in degrees
        // Caps each frame's step; DeltaAngle takes the short way across the ±180 wrap, e.g. 179 to
        // -179 gives 2.
        angularSpeed = Mathf.Clamp(Mathf.DeltaAngle(prevAngle, newAngle), -maxSpeed, maxSpeed);
        transform.Rotate(0, 0, angularSpeed);

        prevAngle = newAngle;

        angleSum += angularSpeed;
        // Turning back subtracts from the sum, and maxSpeed caps each step, so a 40-degree jump
        // with maxSpeed 10 counts as only 10.
        if(angleSum >  330f) 
        {
            e.Invoke(clockwise);
            angleSum = 0f;
        }
        else if(angleSum < -330f) 
        {
            e.Invoke(counterclockwise);
            angleSum = 0f;
        }
    }
}
