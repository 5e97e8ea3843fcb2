/*
 * Turns a vertical mouse drag into a yaw rotation of the lever, held between minRotation and
 * maxRotation, and reports LeverUp or LeverDown with its id near either end. Update keeps strength
 * equal to the mouse's vertical offset from where the press began, OnMouseDrag rotates by that
 * many degrees per second, and ClampAngle both limits the angle and fires the events.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lever : MonoBehaviour
{

    [Space(10)]
    public int id;
    InteractionState up;
    InteractionState down;
    [Space(10)]
    public float strength;
    float oldMouse;

    public float maxRotation;
    public float minRotation;

    public InteractionEvent e;

    bool leverEngaged = false;

    // Start is called before the first frame update
    void Start()
    {
        up = new InteractionState(Interaction.LeverUp, id);
        down = new InteractionState(Interaction.LeverDown, id);
    }

    private void OnMouseDown()
    {
        oldMouse = Input.mousePosition.y;
    }

    void OnMouseDrag()
    {
        transform.Rotate(0, Time.deltaTime * strength, 0);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, ClampAngle(transform.localEulerAngles.y, minRotation, maxRotation), transform.localEulerAngles.z);
    }

    private float ClampAngle(float angle, float min, float max)
    {
        // Near 0/360 the angle and limits are made signed so a range across zero clamps correctly,
        // e.g. angle 350, min 300, max 60 become -10, -60 and 60.
        if (angle < 90 || angle > 270)
        {       
            if (angle > 180) angle -= 360;
            if (max > 180) max -= 360;
            if (min > 180) min -= 360;
        }
        angle = Mathf.Clamp(angle, min, max);

        // Each end band is 10 degrees wide and fires once; leverEngaged blocks repeats until the
        // angle is back between both bands, e.g. with max 60 up fires above 50.
        if (!leverEngaged && angle > max - 10)
        {
            e.Invoke(up);
            leverEngaged = true;
        }
        else if(!leverEngaged && angle < min + 10)
        {
            e.Invoke(down);
            leverEngaged = true;
        }
        else if(leverEngaged && angle < max - 10 && angle > min + 10)
        {
            leverEngaged = false;
        }

        // Returns the angle to the 0 to 360 form that localEulerAngles uses, so -10 goes back to
        // 350.
        if (angle < 0) angle += 360;
        return angle;
    }

    // Update is called once per frame
    void Update()
    {
        strength = Input.mousePosition.y - oldMouse;
    }
}
