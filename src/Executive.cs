/*
 * An enemy that chases the player with a NavMeshAgent while the player is within a square of
 * half-width alcanceVisao and the linecast finds nothing; otherwise it walks back home. Staying in
 * its trigger starts Attack.Punch. Attack in turn calls RunAttack and StopAttack, which switch
 * attacking on and off. While attacking, chasing, turning and taking damage are frozen and the
 * agent is disabled. canAttack is cleared during a punch and set again 2 seconds after StopAttack.
 * hp starts at 100, and each hit tints the sprite red for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class Executive : MonoBehaviour
{
    private int hp;
    NavMeshAgent navAgent;
    private Transform player;
    private Animator anim;
    private Vector3 inicialPosition;
    [SerializeField]
    private float alcanceVisao;
    private Vector3 dest;
    public bool attacking;

    [SerializeField]
    GameObject attack;
    [SerializeField]
    float speedRotation;

    bool canAttack;

    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").transform;
        inicialPosition = gameObject.GetComponent<Transform>().position;
        navAgent = gameObject.GetComponent<NavMeshAgent>();
        anim = gameObject.GetComponent<Animator>();

        //desliga as rotações da navmesh
        navAgent.updateRotation = false;
        navAgent.updateUpAxis = false;

        hp = 100;
        dest = Vector3.zero;
        attacking = false;
        canAttack = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        PerseguirPlayer();
    }

    private void Rotate(Vector3 target)
    {
        if (!attacking)
        {
            // The vector points from the target to the enemy, so the angle aims the sprite's +x
            // away from the target. Example: a target directly to the right gives (-1,0), which is
            // 180 degrees.
            Vector3 direction = transform.position - target;
            if (direction != Vector3.zero)
            {
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, angle);
            }
        }
    }

    public void ReceberDano(int dano)
    {
        // Hits that land while attacking is true are ignored.
        if(!attacking)
        {
            hp -= dano;

            anim.SetBool("damage", true);

            Debug.Log(hp);

            if (hp <= 0)
            {
                // Destroy takes effect at the end of the frame, so the tint coroutine below still
                // starts. It stops when the object goes away.
                Destroy(gameObject, 0f);
            }
            StartCoroutine(DamageAnimation(dano));
        }
    }

    /// <summary>
    /// Clears the damage flag that ReceberDano sets.
    /// </summary>
    public void EndDamageAnimation()
    {
        anim.SetBool("damage", false);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // This fires every physics step while the player overlaps. Punch runs RunAttack before its
        // first yield, so canAttack is already false on the next step and only one punch starts.
        if (collision.gameObject.CompareTag("Player") && canAttack)
        {
            attack.gameObject.SetActive(true);
            attack.GetComponent<Attack>().Punch(speedRotation);
        }
    }

    public void PerseguirPlayer()
    {
        if(!attacking)
        {
            float x = player.position.x - transform.position.x;
            float y = player.position.y - transform.position.y;

            //Alcance do inimigo e verificando se tem alguma parede entre o inimigo e o jogador
            if (x >= -alcanceVisao && x <= alcanceVisao && y >= -alcanceVisao && y <= alcanceVisao && !Physics2D.Linecast(transform.position, player.position, 9))
            {
                // The range test is a square, while the gizmo draws a circle. Example: with
                // alcanceVisao 5, a player at offset (4,4) is chased even though the distance is
                // about 5.66.
                dest = player.transform.position;
                Rotate(player.position);

                anim.SetBool("walking", true);
                navAgent.SetDestination(dest);
            }
            else if (navAgent.velocity.sqrMagnitude < 0.1)
            {
                // When the player is out of reach and the agent has nearly stopped (speed under
                // about 0.32), the enemy faces home and heads there.
                Rotate(inicialPosition);
                dest = inicialPosition;
                navAgent.SetDestination(dest);
            }
            else
            {
                // While the agent is still moving after losing the player, the rotation is reset
                // and the walking animation stops.
                transform.rotation = Quaternion.identity;
                anim.SetBool("walking", false);
            }
        }
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, alcanceVisao);
    }
    public void RunAttack()
    {
        anim.SetTrigger("attack");
        attacking = true;
        // Disabling the agent stops pathing during the swing. StopAttack turns it back on.
        navAgent.enabled = false;
        canAttack = false;
    }
    public void StopAttack()
    {
        attack.gameObject.SetActive(false);
        // The cooldown starts here, so canAttack returns 2 seconds after the swing ends.
        StartCoroutine(Espera());
        anim.ResetTrigger("attack");
        navAgent.enabled = true;
        attacking = false;
    }
    IEnumerator DamageAnimation(int dano)
    {
        
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.white;
    }

    IEnumerator Espera()
    {
        yield return new WaitForSeconds(2f);
        canAttack = true;
    }
}
