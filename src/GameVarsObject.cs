/*
 * Holds score, level and lives as static fields for the whole run. Its object survives scene loads
 * and removes itself once Lives reaches -1.
 */
using UnityEngine;

public class GameVarsObject : MonoBehaviour
{
    public static int Score;
    public static int Level = 1;
    public static int Lives = 3;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Lives = 6;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the exact value -1 triggers this; a drop straight past it would not.
        if (Lives == -1)
        {
            Destroy(gameObject);
        }
    }
}
