/*
 * Shows a paged manual: F toggles the animator's manualUp flag while manualAllowed is set, and
 * while it is up a left click turns back a page and a right click forward, stopping at the first
 * and last sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualControl : MonoBehaviour
{
    public Animator anim;
    public Sprite[] pages;
    public int currentPage;
    Image img;
    public bool manualAllowed;

    void Start()
    {
        anim = GetComponent<Animator>();
        img = GetComponent<Image>();
    }

    void Update()
    {
        if (manualAllowed && Input.GetKeyDown(KeyCode.F))
        {
            anim.SetBool("manualUp", !anim.GetBool("manualUp"));
        }
        if (anim.GetBool("manualUp"))
        {          
            if (currentPage > 0 && Input.GetMouseButtonDown(0))
            {
                currentPage--;
                img.sprite = pages[currentPage];
            }
            if (currentPage < pages.Length - 1 && Input.GetMouseButtonDown(1))
            {
                currentPage++;
                img.sprite = pages[currentPage];
            }
        } 
    }
}
