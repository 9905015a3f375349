/*
 * Reacts to anything overlapping this trigger by setting the player's velocity to a fixed vector.
 * It also marks the touched part dead through PlayerMovement's static flags.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour {
    GameObject player_go;

    public Vector2 collisionForceVector;

    void Start()
    {
        player_go = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {
        player_go.GetComponent<Rigidbody2D>().velocity = collisionForceVector;
        if (other.name == "drill")
        {
            PlayerMovement.drillAlive = false;
        }
        if (other.name == "pack")
        {
            PlayerMovement.packAlive = false;
        }
        // Hitting the body kills all three parts at once.
        if (other.name == "body")
        {
            PlayerMovement.playerAlive = false;
            PlayerMovement.packAlive = false;
            PlayerMovement.drillAlive = false;
        }
    }
}
