/*
 * Scrolls this object's material texture sideways while the player is alive. The offset
 * accumulates scroll speed times frame time and stops changing once the player dies.
 */
using UnityEngine;

public class BackgroundWrap : MonoBehaviour {

    void Start()
    {
        player_go = GameObject.FindGameObjectWithTag("Player");
        renderer = GetComponent<Renderer>();
    }

    void FixedUpdate()
    {
        if (PlayerMovement.playerAlive == true)
        {
            offset += (scrollSpeed * Time.deltaTime);
            renderer.material.mainTextureOffset = new Vector2(offset, 0);
        }  
    }

    public float scrollSpeed;
    
    GameObject player_go;
    new Renderer renderer;
    float offset;
}
