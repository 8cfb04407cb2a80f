/*
 * Shows the current score on this Text. After five seconds it loads the next game round if lives
 * remain. Otherwise it destroys the persistent game-vars object and returns to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Score : MonoBehaviour
{
    private Text score;
    void Start()
    {
        score = GetComponent<Text>();
        score.text = GameVarsObject.Score.ToString();
        StartCoroutine("NextLevel");
    }

    IEnumerator NextLevel()
    {
        yield return new WaitForSeconds(5);
        // Lives of 0 or below count as game over.
        if (GameVarsObject.Lives > 0)
        {
            SceneManager.LoadScene("Game");
        } else
        {
            //game over
            GameObject g = GameObject.Find("GameVarsObject");
            Destroy(g);
            SceneManager.LoadScene("Menu");
        }
    }
}
