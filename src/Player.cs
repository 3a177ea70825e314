/*
 * Moves a 2D player from raw keyboard axes each physics step, passes the walking state to
 * PlayerSounds, and, each frame, sets the animator's walking flag and rotates the transform to
 * face the last movement direction. Update reads the move vector left by the latest FixedUpdate,
 * so the animation and facing follow the physics step rather than the current frame's input.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private Rigidbody2D rb;
    private float x;
    private float y;
    [SerializeField] private float speed;
    private Vector2 move;
    private bool walking;
    private PlayerSounds sound;
    private Animator anim;
    public bool lastSide;
    // Start is called before the first frame update
    void Start()
    {
        sound = GetComponent<PlayerSounds>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        walking = false;
    }

    // Update is called once per frame
    void Update()
    {
        VerificarMovimento();
        FlipY();

    }

    private void FixedUpdate()
    {
        Movimento();
    }

    private void Movimento()
    {
        // Raw axes are only -1, 0 or 1, and the vector is not normalized, so diagonal input such
        // as (1,1) travels about 1.41 times as far per step as a single axis.
        x = Input.GetAxisRaw("Horizontal");
        y = Input.GetAxisRaw("Vertical");

        move = new Vector2(x, y);

        // Setting the body position moves it directly; with speed 5 and a 0.02 s fixed step, one
        // held axis moves 0.1 units per step.
        rb.position += move * Time.fixedDeltaTime * speed;
        if (move != Vector2.zero)
        {
            sound.Walking(true);
            walking = true;
        }
        else
        {
            sound.Walking(false);
            walking = false;
        }
    }

    /// <summary>
    /// Horizontal input wins over vertical, so a diagonal uses the left/right angle, and zero input
    /// keeps the previous rotation. PlayerAtaque reads these exact z angles to decide which enemies
    /// can be hit.
    /// </summary>
    public bool FlipY()
    {
        if (move.x < 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (move.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 180);
        }
        else if (move.y < 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 90);
        }
        else if (move.y > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 270);
        }

        return lastSide;
    }

    public void VerificarMovimento()
    {
        if (move.x != 0 || move.y != 0)
        {
            anim.SetBool("walking", true);
        }
        else
        {
            anim.SetBool("walking", false);
        }
    }

    public bool GetWalking()
    {
        return walking;
    }
}
