/*
 * Freezes time and shows an overlay until a click comes more than debounceTime of real time later.
 * Real time is used because scaled time is stopped. It then hides the overlay, resumes time and
 * removes itself.
 */
using UnityEngine;

public class TapToStart : MonoBehaviour {
    float timeInitialised;

    public float debounceTime = 0.10f;
    private void Start()
    {
        Time.timeScale = 0;
        GetComponent<SpriteRenderer>().enabled = true;
        timeInitialised = Time.realtimeSinceStartup;
    }
    void Update () {
		if(Input.GetMouseButtonDown(0))
        {
            if (Time.realtimeSinceStartup - timeInitialised > debounceTime)
            {
                GetComponent<SpriteRenderer>().enabled = false;
                Time.timeScale = 1;
                Destroy(this);
            }
        }
	}
}
