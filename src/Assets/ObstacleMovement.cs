/*
 * Holds an obstacle still until the coordinator grants a start, then moves it left a fixed step
 * each physics tick. It awards one point when the obstacle passes the player's x position. Once it
 * is past the end x, it jumps back to its start x at a new random height and waits for another
 * grant.
 */
using UnityEngine;

public class ObstacleMovement : MonoBehaviour {
    float minY = -1.9f;
    float maxY = 1.2f;
    float endX = -3.0f;
    public float moveSpeed;
    public float timeToWait;

    float startX;
    float playerX;
    float newY;
    GameObject player_go; 
    
   
    float xOffset;
    bool givenScore = false;

    bool signalReceived = false;

    void Start()
    {
        player_go = GameObject.FindGameObjectWithTag("Player");
        playerX = player_go.transform.position.x;

        startX = transform.position.x;
        // The starting x is kept as the respawn x, and only the height is randomised between minY
        // and maxY.
        transform.position = new Vector2(transform.position.x, Random.Range(minY, maxY));
    }

    void FixedUpdate()
    {
        if (PlayerMovement.playerAlive == true)
        {
            if (signalReceived == true)
            {
                if (transform.position.x < endX)
                {
                    transform.position = new Vector2(startX, Random.Range(minY, maxY));

                    givenScore = false;
                    signalReceived = false;
                }
                else
                {
                    // moveSpeed is measured in units per fixed step, not per second.
                    transform.position = new Vector2(transform.position.x - moveSpeed, transform.position.y);
                }

                // givenScore limits scoring to one point per pass, and it is cleared only on
                // respawn.
                if (givenScore == false)
                {
                    if (transform.position.x < playerX)
                    {
                        Score.score++;
                        givenScore = true;
                    }
                }
            }
            else
            {
                // Check with the coordinator if pillar should start moving
                signalReceived = ObstacleCoordinator.ShouldIStartMoving(); 
            }
        }
    }
}
