using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathZone : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Matched by object name only, so renaming the player object stops the scene reload.
        if(collision.transform.name == "FPSController")
        {
            SceneManager.LoadScene("MainMainScene");
        }
    }
}
