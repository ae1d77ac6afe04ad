/*
 * Drives one arena enemy that slides forward, steers toward whatever its forward ray hits or else
 * toward the object tagged Player, and reacts to bumps. Update moves it each frame unless isHit is
 * set. OnCollisionEnter sets isHit, starts stun_timer, pauses raycasting and swaps the layer for
 * 1.5 s, while pushing bodies apart with forces scaled by the other body's mass. On touching
 * Water, the last body that hit it, looked up by name, gains mass and scale, and OffObject lowers
 * the LevelManager's objective count and deactivates the enemy. Trigger boundaries and a 3 s timer
 * after collisions turn it around and restore raycasting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Filled by Physics.Raycast in raycast and read only within that call.
    /// </summary>
    private RaycastHit rayCastHit;
    /// <summary>
    /// Growth handed to the killer on drowning: a killer with scale (1,1,1) and mass 1 becomes
    /// (1.2,1.2,1.2) and 1.1.
    /// </summary>
    float massChange =0.1f, sizeChange=0.2f;
    [SerializeField] public GameObject ParticleObj;
    /// <summary>
    /// Holds the name of the Rigidbody's object from the last Player, Enemy or BackSidePlayer hit.
    /// It stays null until the first hit, and a drowning before any hit credits no one.
    /// </summary>
    string enemyHitName;
    [SerializeField] GameObject Mykiller;
    /// <summary>
    /// Set by OnCollisionExit and never cleared in this class, so after the first exit
    /// pickRandomTargets keeps turning the enemy every 3 s.
    /// </summary>
    bool exit_collision;
    bool isHit;
    /// <summary>
    /// While true, Update holds the object on the Player layer and counts timerForLayer up to 1.5
    /// s.
    /// </summary>
    bool layer_timer;
    bool isDrowned;
    bool collision;
    float timer=0;
    float timerForLayer =0;
    /// <summary>
    /// Cleared on a hit or a BoundryMiddle trigger, so the enemy keeps its heading instead of
    /// re-aiming until pickRandomTargets or raycast_true sets it again.
    /// </summary>
    bool is_rayCast = true;
    float rotationRate = 180f;
    /// <summary>
    /// Mass of the last body touched, kept between collisions, so a contact with no Rigidbody
    /// reuses it.
    /// </summary>
    float colliderMass;
    /// <summary>
    /// Push strengths: force1 for a Player or Enemy hit; force2 on the other body and force3 on
    /// this one for a BackSidePlayer hit.
    /// </summary>
    float force1, force2, force3;
    float movementSpeed = 5f;
    [SerializeField] LevelManager level_script;
    
    void Start()
    {
        // Start throws if no object carries the GameController tag, since the lookup result is
        // used directly.
        level_script = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>();
        // The int overload of Random.Range excludes its maximum, so speed is a whole number from 2
        // to 6 units per second.
        movementSpeed= Random.Range(2, 7);

    }
    void Update()
    {
        if(GetComponent<Rigidbody>().IsSleeping())
        {
            isHit = false;
        }
        // The layer swap counts down before the isHit return, so the 1.5 s window keeps running
        // while the enemy is stunned.
        if(layer_timer)
        {
            gameObject.layer = LayerMask.NameToLayer("Player");
            timerForLayer += Time.deltaTime;
            if(timerForLayer >= 1.5f)
            {
                layer_timer = false;
                timerForLayer = 0;
                gameObject.layer = LayerMask.NameToLayer("Enemy");
            }
        }
        // While stunned the enemy neither moves nor steers, letting the physics push play out.
        // Stun ends after stun_timer's delay or when the body sleeps, whichever comes first.
        if (isHit == true)
        {
            return;
        }
        
        // Moves the transform directly rather than through the Rigidbody. At speed 4 and 60 fps it
        // steps about 0.067 units a frame.
        transform.position += transform.forward * Time.deltaTime * movementSpeed;
        if ( is_rayCast ==  true )
        {
           raycast();
        }
        // Runs after the stun check, so its 3 s turn timer only counts unstunned frames.
        pickRandomTargets();

    }
    /// <summary>
    /// Base forces come from the mass of the body just hit, taken first. Each 0.1 of mass from 1.1
    /// to 4 adds 10 to all three forces.
    /// Example: mass 1.35 outside levels 11/12 gives 475+30, 525+30, 275+30 = 505, 555, 305; mass 4
    /// or more adds 310.
    /// </summary>
    void OnCollisionEnter(Collision c)
        {
        // If the other collider has no Rigidbody, colliderMass keeps its previous value. Below
        // mass 1 the reset to base values is skipped, so the forces also keep their previous
        // values.
        if (c.rigidbody != null) colliderMass = c.rigidbody.mass;
        if (colliderMass >= 1)
        {
            if (GameManager.Instance.CurrentLevel == 11 || GameManager.Instance.CurrentLevel == 12)
            {
                force1 = 700;
                force2 = 750;
                force3 = 500;
            }
            else
            {
                force1 = 475;
                force2 = 525;
                force3 = 275;
            }
            }
            if (colliderMass >= 1.1)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.2)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.3)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.4)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.5)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.6)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.7)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.8)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 1.9)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.1)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.2)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.3)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.4)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.5)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.6)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.7)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.8)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 2.9)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.1)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.2)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.3)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.4)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.5)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.6)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.7)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.8)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 3.9)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        if (colliderMass >= 4)
        {
            force1 += 10;
            force2 += 10;
            force3 += 10;
        }
        // Player and Enemy hits push only this enemy, directly away from the contact point, with Y
        // zeroed so the push stays horizontal. A contact one unit along +X gives dir (-1,0,0), and
        // with force1 505 the force is (-505,0,0).
        if(c.collider.CompareTag("Player") || c.collider.CompareTag("Enemy")) 
            {
            collision = true;
            // Read after the forces were set, so this mass only matters for a later contact whose
            // collider has no Rigidbody.
            colliderMass = c.collider.gameObject.GetComponent<Rigidbody>().mass;
            // The guard keeps a second contact during the stun from stacking another push or
            // restarting the timers.
            if(!isHit)
            {
                isHit = true;
                StartCoroutine(stun_timer());
                is_rayCast = false;
                layer_timer = true;
                // Drowning later passes this name to GameObject.Find, which returns only an active
                // object with that name.
                enemyHitName = c.collider.gameObject.GetComponent<Rigidbody>().name;
                Vector3 dir = c.contacts[0].point - transform.position;
                dir = -dir.normalized;
                GetComponent<Rigidbody>().AddForce(new Vector3(dir.x * force1, 0, dir.z * force1));
            }
        }
        // Here the collider is a child and the Rigidbody sits on its parent. dir is not negated,
        // so the parent is shoved away from this enemy with force2 and this enemy is drawn toward
        // it with force3.
        if(c.collider.CompareTag("BackSidePlayer")) 
        {
            collision = true;
            colliderMass = c.collider.gameObject.transform.parent.gameObject.GetComponent<Rigidbody>().mass;
            if(!isHit)
            {
                isHit = true;
               StartCoroutine(stun_timer());
                is_rayCast = false;
                layer_timer = true;
                enemyHitName = c.collider.gameObject.transform.parent.gameObject.GetComponent<Rigidbody>().name;
                Vector3 dir = c.contacts[0].point - transform.position;
                dir = dir.normalized;
                c.collider.gameObject.transform.parent.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(dir.x * force2, 0, dir.z * force2));
                GetComponent<Rigidbody>().AddForce(new Vector3(dir.x * force3, 0, dir.z * force3));
            }
            }
        // isDrowned makes the splash, credit and objective decrement happen once, even if several
        // water contacts arrive before the object is disabled.
        if (c.collider.CompareTag("Water") && !isDrowned)
        {
            Instantiate(ParticleObj, transform.position, Quaternion.identity);
            isDrowned = true;
            if (enemyHitName == null)
            {
                OffObject();
            }
            else
            {
                // A hitter that is inactive or no longer carries that name is not found, and the
                // enemy is just removed.
                Mykiller = GameObject.Find(enemyHitName);
                if (Mykiller == null)
                {
                    OffObject();
                    return;
                }
                // Mass goes on the nearest Rigidbody up the hierarchy, while the scale grows on
                // the found object itself.
                Mykiller.GetComponentInParent<Rigidbody>().mass += massChange;
                Mykiller.transform.localScale = new Vector3(Mykiller.transform.localScale.x + sizeChange, Mykiller.transform.localScale.y + sizeChange, Mykiller.transform.localScale.z + sizeChange);

                // Only a Player-tagged killer gets RaiseMyScore, while an enemy killer only grows.
                if (Mykiller.CompareTag("Player"))
                {
                    Mykiller.SendMessage("RaiseMyScore");
                }

                OffObject();
            }
        }
       
    }
   
    IEnumerator off_after_delay()
    {
        yield return new WaitForSeconds(3f);
        OffObject();

    }
    void OffObject()
    {
        // Each removed enemy lowers Objectives by one before OnLevelCheck runs, so the check sees
        // the new count.
        level_script.Objectives -= 1;
        level_script.OnLevelCheck();
        gameObject.SetActive(false);
        
    }
    void OnCollisionExit( Collision c)
    {
        if ( c.collider.CompareTag("Enemy") || c.collider.CompareTag("BackSidePlayer") || c.collider.CompareTag("Player") )
        {
            exit_collision =  true;
        }
    }
    void pickRandomTargets()
    {
        if ( exit_collision == true )
        {
            // At 3 s the timer resets, turns the enemy by rotationRate (180 degrees) and lets
            // raycast re-aim it.
            timer  += Time.deltaTime;
            if( timer >= 3.0f)
            {
                timer = 0 ;
                transform.Rotate(0, rotationRate, 0);
                is_rayCast = true;
            }
        }
    }
    void OnTriggerEnter( Collider other)
  {
        // Boundry turns the enemy by rotationRate, 180 degrees, at once.
        if ( other.CompareTag("Boundry"))
        {
            StartCoroutine(boundry_rotation());
        }

        // BoundryMiddle turns 150 degrees and pauses aiming for 0.4 s, so raycast does not swing
        // the enemy straight back toward its target.
        if (other.CompareTag("BoundryMiddle"))
        {
            transform.Rotate(0, 150f, 0);
            is_rayCast = false ;
            StartCoroutine(raycast_true());
        }
  }
    
    void raycast()
    {
        // Bits 4, 11 and 12 are set (6160) and then inverted, so the ray can hit every layer
        // except those three.
        int layerMask = (1 << 12 | 1 << 11 | 1 << 4);
        
        layerMask = ~layerMask;
        // Casts up to 99 units along the enemy's forward axis.
        if(Physics.Raycast(transform.position,transform.TransformDirection( Vector3.forward),out rayCastHit, 99 , layerMask ) )
        {
            // Any other hit leaves the heading unchanged; only a complete miss falls through to
            // chasing the Player.
            if( rayCastHit.collider.CompareTag("Player") || rayCastHit.collider.CompareTag("Enemy") || rayCastHit.collider.CompareTag("BackSidePlayer"))
            {
                 transform.Rotate( 0, 0, 0 );
                    // Both positions are flattened to Y 0 so the enemy only yaws. Slerp clamps t
                    // to 1, and 500 * deltaTime reaches 1 at any frame time of 2 ms or more (60
                    // fps gives about 8.3), so the turn is effectively instant.
                    Vector3 direction =  new Vector3(rayCastHit.collider.transform.position.x , 0 , rayCastHit.collider.transform.position.z ) - new Vector3( transform.position.x , 0 , transform.position.z );
                    Quaternion rotate = Quaternion.LookRotation (direction, Vector3.up);
                    transform.rotation = Quaternion.Slerp( transform.rotation, rotate , 500 * Time.deltaTime );
             
               
            }
            Debug.DrawRay (transform.position, transform.TransformDirection (Vector3.forward) * rayCastHit.distance ,Color.yellow);  
        }  
        else {
            // Nothing in range, so aim at the object tagged Player, or keep the heading if none
            // exists.
            GameObject target = GameObject.FindGameObjectWithTag("Player");
            if ( target == null)
                return ;
            
            transform.Rotate( 0, 0, 0);
            Vector3 direction =  new Vector3( target.transform.position.x , 0 , target.transform.position.z ) - new Vector3( transform.position.x , 0 , transform.position.z );
            Quaternion rotate = Quaternion.LookRotation ( direction, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotate ,500 * Time.deltaTime);
        }
    }
    /// <summary>
    /// Stun lasts 0.6 s in levels 11 and 12 and 0.4 s elsewhere. The coroutine clears isHit even if
    /// sleep already did.
    /// </summary>
    private IEnumerator stun_timer()
    {
        if (GameManager.Instance.CurrentLevel == 11 || GameManager.Instance.CurrentLevel == 12)
        {
            yield return new WaitForSeconds(0.6f);
            isHit = false;
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
            isHit = false;
        }
    }
     private IEnumerator boundry_rotation()
    {
        
        transform.Rotate(0,rotationRate,0);
        
        yield return new WaitForSeconds( 0.4f);
    }
    /// <summary>
    /// Restores aiming 0.4 s after a BoundryMiddle turn.
    /// </summary>
    private IEnumerator raycast_true()
    {
         yield return new WaitForSeconds(0.4f);
            is_rayCast = true;
    }
}
