/*
 * Hides its own GameObject on the first left click; showing makes that happen only once.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{
    private GameObject canvas;
    bool showing = true;

    void Start()
    {
        canvas = gameObject; 
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0) && showing)
        {
            canvas.SetActive(false);
            showing = false;
        }
    }
}
