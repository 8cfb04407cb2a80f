using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Statics outlive scene loads, so every return to the menu starts a fresh run here.
/// </summary>
public class Menu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameVarsObject.Level = 1;
        GameVarsObject.Score = 0;
        GameVarsObject.Lives = 3;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            SceneManager.LoadScene("Score");
        }
    }
}
