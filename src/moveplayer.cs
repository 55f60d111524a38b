/*
 * Steers a character by mouse drag through its Rigidbody and, once every object under the extras
 * and extras1 parents is gone, plays a finish sequence. Start copies those children into two
 * lists. Setting the public destroy or destroy1 flag with rowno or rowno1 makes the next Update
 * remove that many rows with an effect. Walking is allowed only while gamemanager.Instance.move is
 * false. The finish steps toward prepos, slides to finalpos, picks a dance by animno, shows a
 * piece by peicestospawn, activates players[number] and sets go so it runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class moveplayer : MonoBehaviour
{
    private Vector3 currentpos;
    private Vector3 lastpos;
    private float swipeangle;

    public float moveLR;
    public float moveUD;
    public int obs_to_spawn;
    private float spawnpos;
    public GameObject prefabs;
    public GameObject obs;
    public Transform prepos;
    public Transform finalpos;  //final position of player after completion of game
    moveplayer player_script;
    public bool go;
    public bool movedown;
    public Transform extras;
    public Transform extras1;
    /// <summary>
    /// Filled in Start from the children of extras in hierarchy order; destroyrows indexes it with
    /// rowno.
    /// </summary>
    public List<GameObject> extraprefabs = new List<GameObject>();
    public List<GameObject> extraprefabs1 = new List<GameObject>();
    public int rowno;
    public int rowno1;
    public bool destroy;
    public bool destroy1;

    Vector3 lastMousePos;
    public Rigidbody rb;

    /// <summary>
    /// Base drift added to every drag impulse as CamVel/4.2, so the character keeps moving with it
    /// while the button is held.
    /// </summary>
    public Vector3 CamVel;

    #region Variables
    float speed = 20;

    float sensitivity = 0.12f;

    /// <summary>
    /// Longest allowed drag vector after scaling; the finish sequence sets it to 0, which clamps
    /// any later drag to nothing.
    /// </summary>
    float clampDelta = 2f;

    #endregion

    public int number;

    public Animator anim;

    public GameObject player_char;
    public GameObject p;

    public int animno;
    public int peicestospawn;

    // Start is called before the first frame update
    private void Start()
    {
        destroy = false;
        destroy1 = false;
        rb = GetComponent<Rigidbody>();
        foreach (Transform child in extras)
        {
            extraprefabs.Add(child.gameObject);
        }
        foreach (Transform child in extras1)
        {
            extraprefabs1.Add(child.gameObject);
        }

        player_script = GetComponent<moveplayer>();
        Debug.Log("hello");
        go = false;
        gamemanager.Instance.move = false; //allow walk of the player
    }

    // Update is called once per frame
    private void Update()
    {
        if(destroy == true)
        {
            destroy = false;
            destroyrows();
        }

        if(destroy1 == true)
        {
            destroy1 = false;
            destroyrows1();
        }
        // A false move flag means walking is allowed; when it is true, or the button is up,
        // velocity is zeroed each frame so the character stops dead instead of coasting.
        if (gamemanager.Instance.move == false)
        {
            if(Input.GetMouseButton(0))
            {
                Movement();
            }
            else
            {
                rb.velocity = Vector3.zero;
                anim.SetBool("walk", false);
            }           
        }
        else
        {
            rb.velocity = Vector3.zero;
            anim.SetBool("walk", false);
        }

        // Completion test: both parents empty and go still false. Destroy takes effect at frame
        // end, so childCount reaches 0 only on a later frame, and this block repeats every frame
        // until go becomes true.
        if (extras.transform.childCount == 0 && go == false && extras1.transform.childCount == 0)
        {
            anim.SetBool("walk", false);
            anim.SetBool("jump", true);
            Destroy(p);
 
            gamemanager.Instance.move = true; //stop the walk
            clampDelta = 0;
            gamemanager.Instance.destroyplayer = true;
            Debug.Log("Level Completed!!");
            GetComponent<BoxCollider>().enabled = false;

            // First phase: until within 0.1 of prepos, each frame sets yaw 0 and schedules jump
            // 0.7 s later, each jump stepping at most 3*deltaTime toward prepos; arriving sets
            // movedown for the slide phase.
            if (Vector3.Distance(transform.position, prepos.position) < 0.1f && movedown == false)
            {
                movedown = true;
                return;
            }

            if (movedown == false)
            {
                up();
                Invoke("jump", 0.7f);
                return;
            }

            
            anim.SetBool("jump", false);
            anim.SetBool("flip", true);
            // Distance is measured before the step, so arrival is detected the frame after the
            // character comes within 0.1 of finalpos, moving at 10 units per second.
            float distanceToHome = Vector3.Distance(transform.position, finalpos.position);
            transform.position = Vector3.MoveTowards(transform.position, finalpos.position, 10 * Time.deltaTime);
            Debug.Log("down");
            if (distanceToHome < 0.1f)
            {
                down();

                // animno 0, 1 or 2 selects dance, dance1 or dance2; any other value leaves the
                // flip animation running.
                if(animno == 0)
                {
                    anim.SetBool("flip", false);
                    anim.SetBool("dance", true);
                }
                else if(animno == 1)
                {
                    anim.SetBool("dance", false);
                    anim.SetBool("flip", false);
                    anim.SetBool("dance1", true);
                }
                else if(animno == 2)
                {
                    anim.SetBool("flip", false);
                    anim.SetBool("dance2", true);
                }

                gamemanager.Instance.collected++;
                Debug.Log("spawn objects!!");
                // Setting go ends the completion block for later frames, so collected is
                // incremented once per finish.
                go = true; //make it true after finsh obstacle
                gamemanager.Instance.destroyplayer = false;

                // peicestospawn 0, 1 or 2 activates obj, obj1 or obj2; other values activate
                // nothing.
                if (peicestospawn == 0)
                {
                    gamemanager.Instance.obj.SetActive(true);
                }
                else if(peicestospawn == 1)
                {
                    gamemanager.Instance.obj1.SetActive(true);
                }
                else if(peicestospawn == 2)
                {
                    gamemanager.Instance.obj2.SetActive(true);
                }

                //spawn the second player when complete the map
                if (number < 3)
                {
                    gamemanager.Instance.players[number].SetActive(true);
                    gamemanager.Instance.move = false; //allow walk of the player after transition of level

                    this.GetComponent<moveplayer>().enabled = false;
                }

            }
        }



    }

    public void defeat()
    {
        anim.SetBool("walk", false);
        anim.SetBool("defeat", true);
    }

    void jump()
    {
        anim.SetBool("jump", true);
        transform.position = Vector3.MoveTowards(transform.position, prepos.position, 3 * Time.deltaTime);
    }

    void up()
    {
        // Sets player_char's yaw to 0, passing the current rotation's x and z components through
        // as the other two angles; down does the same with 180.
        Quaternion rotup = Quaternion.Euler(player_char.transform.rotation.x, 0, player_char.transform.rotation.z);
        player_char.transform.rotation = rotup;
    }

    void down()
    {
        Quaternion rotdown = Quaternion.Euler(player_char.transform.rotation.x, 180, player_char.transform.rotation.z);
        player_char.transform.rotation = rotdown;
    }

    void destroyrows()
    {
        destroy = false;
        // Walks down from rowno to 0 so a removal never shifts an index still to visit; rowno must
        // be below the list count. Destroy is deferred to frame end, so the position is still
        // readable for the effect, itself removed after 1 s. Example: rowno 2 on five entries
        // removes the first three, leaving the old fourth and fifth at indices 0 and 1.
        for (int i = rowno; i >= 0; i--)
        {
            Destroy(extraprefabs[i]);
            GameObject clone1 = Instantiate(gamemanager.Instance.effects, extraprefabs[i].transform.position, Quaternion.identity);
            extraprefabs.Remove(extraprefabs[i]);
            Destroy(clone1, 1f);
        }
    }

    void destroyrows1()
    {
        destroy1 = false;
        // Same as destroyrows, on extraprefabs1 with rowno1.
        for (int i = rowno1; i >= 0; i--)
        {
            Destroy(extraprefabs1[i]);
            GameObject clone1 = Instantiate(gamemanager.Instance.effects, extraprefabs1[i].transform.position, Quaternion.identity);
            extraprefabs1.Remove(extraprefabs1[i]);
            Destroy(clone1, 1f);
        }
    }

    void Movement()
    {
        // On the press frame the stored position is reset, so the first delta is zero instead of a
        // jump from the previous drag.
        if (Input.GetMouseButtonDown(0))
        {
            lastMousePos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            anim.SetBool("walk", true);

            // Delta is previous minus current, so dragging right or up gives negative x or y; it
            // is then scaled by 4, with screen y mapped to world z.
            Vector3 delta = lastMousePos - Input.mousePosition;
            lastMousePos = Input.mousePosition;

            delta = new Vector3(delta.x * 4f, 0, delta.y * 4f);



            // Example: a 10-pixel drag right gives (-40,0,0), clamped to (-2,0,0); times -0.12 it
            // adds (0.24,0,0).
            Vector3 clampedDelta = Vector3.ClampMagnitude(delta, clampDelta);

            // VelocityChange adds CamVel/4.2 plus the drag term and subtracts a fifth of the
            // current velocity, so steady input settles velocity at about five times the added
            // terms.
            rb.AddForce(CamVel / 4.2f + (-clampedDelta * sensitivity - rb.velocity / 5), ForceMode.VelocityChange);


            // delta.y is always 0 after the remap, so this tests the sign of delta.z: dragging
            // down the screen gives positive z and faces yaw 180, dragging up faces yaw 0.
            if (delta.z > delta.y)
            {
                down(); 
            }
            else if (delta.y > delta.z)
            {
                up();
            }
        }
        else
        {
            if (rb.velocity.magnitude < CamVel.magnitude)
            {
                rb.AddForce(CamVel / 4.2f - rb.velocity / 5, ForceMode.VelocityChange);
                return;
            }


        }
    }
}
