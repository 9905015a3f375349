/*
 * Update records clicks, and FixedUpdate turns a pending click into a capped upward jump while
 * both player and pack are alive. Other scripts flip the static alive flags. FixedUpdate then
 * detaches and animates each dead part once. After the body dies it sets gameOver, which stops all
 * further physics handling here. A click after death clears the shared state and reloads the
 * current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour {
    /// <summary>
    /// These are static so collision scripts can write them and obstacle scripts can read them, and
    /// they persist across scene reloads.
    /// </summary>
    public static bool playerAlive = true;
    public static bool packAlive = true;
    public static bool drillAlive = true;

    public float upForce;
    public float maxVelocity;
    public float deathXVelocity;
    public float minTimeBetweenJumps;

    float playerPositionX;

    Rigidbody2D player_rb;
    GameObject player_go;
    GameObject pack_go;
    GameObject drill_go;

    bool buttonPressed = false;
    bool dealtWithDrill = false;
    bool dealtWithPack = false;

    /// <summary>
    /// Starts far in the past so the cooldown never blocks the first jump.
    /// </summary>
    float timeCount = -99.0f;
    public static bool gameOver = false;

    void Start()
    {
        player_rb = GetComponent<Rigidbody2D>();
        playerPositionX = transform.position.x;
        player_go = GameObject.FindGameObjectWithTag("Player");
        pack_go = GameObject.FindGameObjectWithTag("pack");
        drill_go = GameObject.FindGameObjectWithTag("drill");
    }

   void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            buttonPressed = true;
            if(playerAlive == false)
            {
                // Reset must run before the reload, or the static flags would carry the dead state
                // into the new scene.
                reset();
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        } 
    }

    void FixedUpdate()
    {
        if (gameOver == false)
        {
            if (playerAlive == true && packAlive == true)
            {
                // Pins x to the start position every step so hits cannot push the living player
                // sideways.
                GetComponent<Rigidbody2D>().position = new Vector2(playerPositionX, GetComponent<Rigidbody2D>().position.y);

                if (buttonPressed == true)
                {
                    buttonPressed = false;
                    if (Time.time >= (timeCount + minTimeBetweenJumps))
                    {
                        // Zeroing velocity first makes each jump start the same regardless of
                        // current falling speed.
                        player_rb.velocity = new Vector2(0.0f, 0.0f);
                        player_rb.AddForce(Vector2.up * upForce);
                        if (player_rb.velocity.y > maxVelocity)
                        {
                            player_rb.velocity = new Vector2(0.0f, maxVelocity);
                        }
                        timeCount = Time.time;
                    }
                }
            }

            if (playerAlive == false)
            {
                player_go.GetComponent<CircleCollider2D>().isTrigger = false;
                player_go.GetComponent<Animator>().SetBool("BodyDead", true);
                // Body death also drops the drill and pack. The dealtWith flags make these calls
                // no-ops if those parts were already handled.
                DealWithDrillDeath();
                DealWithPackDeath();
                gameOver = true;
                // Runs only on the tick that sets gameOver, because later ticks skip this whole
                // block.
                player_rb.velocity = new Vector2(deathXVelocity, player_rb.velocity.y);
            }
            
            if (drillAlive == false)
            {
                DealWithDrillDeath();
            }
            
            if(packAlive == false)
            {
                DealWithPackDeath();
            }
        }
    }

    void DealWithDrillDeath()
    {
        if (dealtWithDrill == false)
        {
            drill_go.GetComponent<FixedJoint2D>().enabled = false;
            drill_go.GetComponent<PolygonCollider2D>().isTrigger = false;
            drill_go.GetComponent<Animator>().SetBool("DrillDead", true);
            dealtWithDrill = true;
        }
    }

    void DealWithPackDeath()
    {
        if (dealtWithPack == false)
        {
            pack_go.GetComponent<FixedJoint2D>().enabled = false;
            pack_go.GetComponent<BoxCollider2D>().isTrigger = false;
            pack_go.GetComponent<Animator>().SetBool("PackDead", true);
            dealtWithPack = true;
        }
    }

    void reset()
    {
        Score.score = 0;
        playerAlive = true;
        packAlive = true;
        drillAlive = true;


        dealtWithDrill = false;
        dealtWithPack = false;
        gameOver = false;

        buttonPressed = false;

        ObstacleCoordinator.reset();
    }
}
