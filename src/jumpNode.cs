/*
 * Runs a collectible colored orb. On enable it takes a random color and plays an appear animation,
 * then briefly steers away from obstacles. Each frame it is clamped to the lane, scrolled toward
 * -z by the player's momentum, and collected by Hit when the player gets close. Hit freezes the
 * orb through stop, passes its color to the player's pack, and raises combo and score. Orbs that
 * pass z = -15 go back to the pool and reset the combo.
 */
using UnityEngine;

public class jumpNode : MonoBehaviour
{
    public Color color;
    public SpriteRenderer appearSprite;
    public MeshFilter orbMesh;
    public SpriteRenderer colorChanger;
    public Transform target;
    public flyBehaviour player;
    public globalBehaviour gScript;
    public bool changeColors;
    public AudioSource popSFX;
    public bool stop;
    public ParticleSystem part;
    public GameObject body;
    public Vector3 posOrigin;
    public bool reset;
    public GameObject boostFX;
    bool align;
    float alignBuffer;
    public bool init;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        body.SetActive(false);
        align = true;
        colorChanger.gameObject.SetActive(false);
        // Each channel is drawn from 0.3 to 0.9, which keeps the orb away from black and pure
        // white.
        color = new Color(Random.Range(.3f, .9f), Random.Range(.3f, .9f), Random.Range(.3f, .9f), 1);
        appearSprite.color = color;
        Color[] colors = new Color[orbMesh.mesh.vertices.Length];

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = color;
        }

        orbMesh.mesh.colors = colors;
        colorChanger.color = color;
        anim.Play("jumpBubble_appear");
        part.startColor = color;
    }

    public Animator anim;
    // Update is called once per frame
    void Update()
    {
        // A fixed yaw of 180 degrees makes forward point along world -z, so the forward and back
        // raycasts scan along the track and the side casts scan along x.
        transform.eulerAngles = new Vector3(0, 180, 0);
        if (align)
        {
            // At three times deltaTime the alignment phase lasts about a third of a second; after
            // that the body is shown and the nudging stops.
            alignBuffer += Time.deltaTime * 3;
            if(alignBuffer > 1)
            {
                align = false;
                body.SetActive(true);
            }

            RaycastHit hit;
            if(Physics.Raycast(transform.position, transform.forward, out hit, 10) || Physics.Raycast(transform.position, -transform.forward, out hit, 10))
            {
                if (hit.transform.tag == "Obstacle")
                {
                    // At the side limits of ±1.45 the orb can't move further sideways, so it moves
                    // vertically away from the hit point. Elsewhere it slides along x away from
                    // the obstacle at 1.25 units per second.
                    if (transform.position.x >= 1.45f || transform.position.x <= -1.45f)
                    {
                        if (hit.point.y > transform.position.y)
                        {
                            transform.position -= new Vector3(0, .25f, 0) * Time.deltaTime;
                        }

                        if (hit.point.y < transform.position.y)
                        {
                            transform.position += new Vector3(0, .25f, 0) * Time.deltaTime;
                        }
                    }
                    else
                    {
                        if (hit.point.x < transform.position.x)
                        {
                            transform.position += new Vector3(.25f, 0f, 0) * Time.deltaTime * 5;
                        }
                        else
                        {
                            transform.position -= new Vector3(.25f, 0f, 0) * Time.deltaTime * 5;
                        }
                    }
                    
                }
            }
            else if (Physics.Raycast(transform.position, transform.right, out hit, 2) || Physics.Raycast(transform.position, -transform.right, out hit, 2))
            {
                if (hit.transform.tag == "Obstacle")
                {
                    if (hit.point.x < transform.position.x)
                    {
                        transform.position += new Vector3(.25f, 0f, 0) * Time.deltaTime * 5;
                    }
                    else
                    {
                        transform.position -= new Vector3(.25f, 0f, 0) * Time.deltaTime * 5;
                    }
                }
            }

            Debug.DrawRay(transform.position, transform.forward * 10, Color.green);
        }
        if (reset)
        {
            transform.parent = gScript.orbPool_root;
            colorChanger.gameObject.SetActive(false);

            reset = false;
        }

        // x is clamped to [-1.45, 1.45] every frame, after any alignment nudges.
        if (transform.position.x > 1.45f)
        {
            transform.position = new Vector3(1.45f, transform.position.y, transform.position.z);
        }

        if(transform.position.x < -1.45f)
        {
            transform.position = new Vector3(-1.45f, transform.position.y, transform.position.z);
        }
        if (changeColors)
        {
            UpdateColors();
        }
        // After a hit, stop skips warp snapping, collision, scrolling and the off-screen check;
        // the color update above still runs.
        if (stop)
        {
            return;
        }

        if (gScript.player.inWarp)
        {
            transform.position = new Vector3(gScript.player.warp.position.x, gScript.player.warp.position.y, transform.position.z);
        }

        // && binds tighter than ||, so this hits when the orb is within 1 unit, or when the player
        // is warping and the orb is behind the player in z.
        if (Vector3.Distance(transform.position, player.transform.position) < 1f || player.inWarp && transform.position.z < player.transform.position.z)
        {
            Hit(player.transform);
        }


        // Scrolls toward -z at 7.5 units per second per unit of momentum; with momentum 2 that is
        // 15 units per second.
        transform.position -= new Vector3(0, 0, 7.5f * player.momentum) * Time.deltaTime;

        if (transform.position.y < .75f)
        {
            transform.position = new Vector3(transform.position.x, .75f, transform.position.z);
        }

        // An orb that passes z = -15 without being collected is set to align again for reuse, and
        // the combo breaks.
        if (transform.position.z < -15 && !stop)
        {
            transform.SetParent(gScript.orbPool_root, false);
            align = true;
            alignBuffer = 0;
            gScript.combo = 0;
        }
    }

    public void Hit(Transform _player)
    {
        transform.position = _player.position + (Vector3.forward * 2);
        colorChanger.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Random.Range(0, 360));

        Animator anim = GetComponent<Animator>();
        anim.Play("pop");
        player.pack.SendMessage("AddColor", color);
        popSFX.Play();
        gScript.combo++;
        stop = true;
        // Combo is incremented first, so the third orb in a row at momentum 1.5 adds (int)(3 *
        // 1.5) = 4.
        gScript.score += (int)(gScript.combo * gScript.player.momentum);
        player.Jump();
    }

    void UpdateColors()
    {
        Shader.SetGlobalColor("_globalColor", color);
        changeColors = false;
    }
}
