/*
 * Moves a plane right every frame and lets W/S or a held mouse button steer it up or down, either
 * by rotating or by sliding vertically depending on turns. Touching an Obstacle sets isDead, after
 * which steering stops and gravity pulls the plane down. Planes with wingd false cycle through
 * their sprites in a coroutine, while wingd planes switch between idle, up and down sprites.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class player : MonoBehaviour {
    
    public float moveSpeed;
    public float turnSpeed;
    public bool isDead;
    public int cost;
    public string PlayerName;
    public int unlo;
    public bool turns;
    public bool wingd;
    public float wait;
    public Sprite[]  sprites;
     
    void Start () {
        
        if(wingd==false){if(sprites.Length>0){StartCoroutine(Anim());}}
    }
    void Update () {      
        if (!isDead) {
            // Because && binds tighter than ||, W counts on its own, but the mouse counts only
            // when its world x is left of the plane's x plus 2. With the plane at x 4, a click at
            // x 5 steers up.
            if (Input.GetKey("w")  || Input.GetMouseButton(0) && Camera.main.ScreenToWorldPoint(Input.mousePosition).x<(this.transform.position.x+2)) {

                if(turns){
                transform.Rotate(new Vector3(0, 0, turnSpeed));
                }
                else{
                transform.Translate(Vector2.up*turnSpeed);
                }
                if(wingd){GetComponent<SpriteRenderer>().sprite=sprites[1];}
            }
            if (Input.GetKey("s") || Input.GetMouseButton(0) && Camera.main.ScreenToWorldPoint(Input.mousePosition).x>(this.transform.position.x+2)) {
                if(turns){
                transform.Rotate(new Vector3(0, 0, -turnSpeed));
                }
                else{
                transform.Translate(Vector2.up*-turnSpeed);
                }
               if(wingd){GetComponent<SpriteRenderer>().sprite=sprites[2];}
            }

               // The idle sprite is restored only when neither direction is active. A click at
               // exactly the plane's x plus 2 matches neither test, so it steers nothing and shows
               // sprites[0].
               if(!Input.GetKey("s"))
               {
                    if(!Input.GetMouseButton(0) || !(Camera.main.ScreenToWorldPoint(Input.mousePosition).x>(this.transform.position.x+2)))
                    {
                        if(!Input.GetKey("w"))
                        {
                            if(!Input.GetMouseButton(0) || !(Camera.main.ScreenToWorldPoint(Input.mousePosition).x<(this.transform.position.x+2)))
                            {
                                if(wingd){GetComponent<SpriteRenderer>().sprite=sprites[0];}

                            }
                        }
                    }
               }
            transform.Translate(Vector2.right*moveSpeed);
        } else {
            GetComponent<Rigidbody2D>().gravityScale = 1;
        }
    }
    void OnCollisionEnter2D(Collision2D collision) {

        if (collision.gameObject.tag == "Obstacle") {
            isDead = true;
        }
    }
    public IEnumerator Anim(){
        // isDead is checked only after a full pass through all the sprites.
        while(!isDead){
       
            for (var i = 0; i < sprites.Length; i++)

            {

                this.GetComponent<SpriteRenderer>().sprite =sprites[i];

                yield return new WaitForSeconds(wait);
            }
             yield return null;

        }
        // Once the plane is dead, world simulation space leaves emitted particles where they were
        // emitted instead of moving with the plane.
        if(transform.Find("Particle System")!=null){
        transform.Find("Particle System").gameObject.GetComponent<ParticleSystem>().simulationSpace=ParticleSystemSimulationSpace.World;
        }
        
    }
}
