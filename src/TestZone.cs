using UnityEngine;

public class TestZone : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Quit");
            // Application.Quit does nothing in the editor, so the log shows the key was seen.
            Application.Quit();
        }
    }
}
