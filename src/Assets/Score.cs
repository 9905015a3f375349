/*
 * Shows the shared static score in this object's GUIText each physics step. It raises highscore
 * whenever the score exceeds it.
 */
using UnityEngine;

public class Score : MonoBehaviour {
    GUIText text;

    public static int score = 0;
    public static int highscore = 0;

    void start()
    {
        text = GetComponent<GUIText>();
    }

    void FixedUpdate()
    {
        GetComponent<GUIText>().text = "Score: " + score;

        if (score > highscore)
        {
            highscore = score;
        }
    }
}
