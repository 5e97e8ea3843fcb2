/*
 * Each Escape release flips canvas's active state; showing starts true, so the first release
 * deactivates it.
 */
using UnityEngine;

public class PausedScreen : MonoBehaviour
{
    public GameObject canvas;
    bool showing = true;

    void Start()
    {
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            canvas.SetActive(!showing);
            showing = !showing;
            Debug.Log(showing);
        }
    }
}
