/*
 * Lets the first-person player lock onto a console: entering a trigger remembers its object, then
 * a left click disables walking and mouse-look, frees the cursor and lowers the manual, and each
 * frame eases body and camera toward a pose in front of the console. W, A, S, D or a right click
 * hands control back and allows the manual again.
 */
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
    CharacterController cC;
    FirstPersonController fPS;
    public GameObject childCam;

    GameObject nearbyConsole;
    public Vector3 consolePositionOffset;
    public float consoleFocusSpeed;
    bool consoleFocused;

    Vector3 targetPos;
    Quaternion targetRot;

    public InteractionEvent e;

    public ManualControl manual;

    // Start is called before the first frame update
    void Start()
    {
        cC = GetComponent<CharacterController>();
        fPS = GetComponent<FirstPersonController>();
    }

    void Update()
    {
        if (!consoleFocused && Input.GetMouseButtonDown(0) && nearbyConsole != null)
        {
            cC.enabled = false;
            fPS.enabled = false;
            // The offset is in the console's local space, and the rotation looks from that point
            // toward the console's origin.
            targetPos = nearbyConsole.transform.TransformPoint(consolePositionOffset);
            targetRot = Quaternion.LookRotation((nearbyConsole.transform.position - targetPos).normalized);
            consoleFocused = true;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            manual.anim.SetBool("manualUp", false);
            manual.manualAllowed = false;
        }

        if (consoleFocused)
        {
            // Each frame covers the fraction deltaTime × consoleFocusSpeed of the remaining gap,
            // e.g. 0.1 at 60 fps with speed 6, so the motion slows as it nears the target.
            LerpTransform(transform, targetPos, targetRot, Time.deltaTime * consoleFocusSpeed);
            if(PressedWASD())
            {
                cC.enabled = true;
                fPS.enabled = true;
                consoleFocused = false;

                manual.manualAllowed = true;
            }
        }
    }

    bool PressedWASD()
    {
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D) || Input.GetMouseButtonDown(1))
        {
            return true;
        }
        return false;
    }

    void LerpTransform(Transform t1, Vector3 tPos, Quaternion tRot, float t)
    {
        t1.position = Vector3.Lerp(t1.position, tPos, t);
        t1.rotation = Quaternion.Lerp(t1.rotation, tRot, t);

        // The child camera is eased to the same world rotation, so its own tilt relative to the
        // body is removed as well.
        childCam.transform.rotation = Quaternion.Lerp(childCam.transform.rotation, tRot, t);
    }

    private void OnTriggerEnter(Collider other)
    {
        nearbyConsole = other.gameObject;
    }

    private void OnTriggerExit(Collider other)
    {
        nearbyConsole = null;
    }
}
