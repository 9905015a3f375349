/*
 * Shifts any box-collided object entering this trigger rightward by its width times the panel
 * count, so panels leapfrog each other.
 */
using UnityEngine;

public class BackgroundLooperScript : MonoBehaviour {
    private int numBackgroundPanels = 2;

    void OnTriggerEnter2D(Collider2D collider)
    {
        Debug.Log("Triggered");
        float widthOfCollider = ((BoxCollider2D) collider).size.x;
        var newPos = collider.transform.position;
        newPos.x += widthOfCollider * numBackgroundPanels;
        collider.transform.position = newPos;
    }
}
