/*
 * A ranged enemy. Each physics step runs PerseguirPlayer and then Ataque, so chasing uses the
 * attacking value from the previous step. Ataque sets attacking when any collider on layerPlayer
 * is inside a circle of radius alcanceAtaque, and Shoot reads it through GetAttacking to decide
 * whether to fire. Outside that circle the enemy chases the player within a square of half-width
 * alcanceVisao, with no wall check, or goes home. Inside the circle the agent stops and the body
 * keeps facing the player. When hp reaches 0 it tells GerenciarFase to show the level end, then
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Shooter : MonoBehaviour
{
    private int hp;
    NavMeshAgent navAgent;
    private Transform player;
    private Vector3 inicialPosition;
    [SerializeField]
    private float alcanceVisao;
    [SerializeField]
    private float alcanceAtaque;
    private Vector3 dest;
    [SerializeField]
    private LayerMask layerPlayer;
    private bool attacking;
    private Transform arm;
    /// <summary>
    /// Added in degrees to the facing angle in Rotate.
    /// </summary>
    private float rotacaoExtra = 1.56f;
    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    [SerializeField]
    private GameObject gerenciadordeFase;
    
    
    void Start()
    {
        player = GameObject.Find("Player").transform;
        inicialPosition = gameObject.GetComponent<Transform>().position;
        navAgent = gameObject.GetComponent<NavMeshAgent>();
        navAgent.updateRotation = false;
        navAgent.updateUpAxis = false;

        hp = 100;
        // GetComponentInChildren checks this GameObject first, so this returns its own Transform
        // and Rotate measures from the body's position.
        arm = GetComponentInChildren<Transform>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        PerseguirPlayer();
        Ataque();
    }

    /// <summary>
    /// Unlike Executive's version, there is no attacking guard, so facing also updates while
    /// shooting.
    /// </summary>
    void Rotate(Vector3 target)
    {
        Vector3 direction = arm.position - target;
        if (direction != Vector3.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, angle + rotacaoExtra);
        }
    }
    public void ReceberDano(int dano)
    {
        // There is no guard here, so every hit counts, including hits while attacking. hp can drop
        // below zero.
        hp -= dano;

        Debug.Log(hp);

        if (hp <= 0)
        {
            gerenciadordeFase.GetComponent<GerenciarFase>().AtivarFim();
            Destroy(gameObject);
        }
        StartCoroutine(DamageAnimation(dano));
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {

        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, alcanceVisao);
        Gizmos.DrawWireSphere(transform.position, alcanceAtaque);
    }

    void Ataque()
    {
        //Cria um método para detectar inimigos dentro de uma area circular
        Collider2D racio = Physics2D.OverlapCircle(transform.position, alcanceAtaque, layerPlayer);
        // Collider2D converts to false when OverlapCircle finds nothing, so attacking is true
        // exactly while something on layerPlayer is inside alcanceAtaque.
        if (racio)
        {
            attacking = true;
        }
        else
        {
            attacking = false;
        }
    }

    private void PerseguirPlayer()
    {
        if (!attacking)
        {
            // Clearing isStopped on each non-attacking step resumes movement after the agent was
            // stopped for shooting.
            navAgent.isStopped = false;
            float x = player.position.x - transform.position.x;
            float y = player.position.y - transform.position.y;


            //Alcance do inimigo
            if (x >= -alcanceVisao && x <= alcanceVisao && y >= -alcanceVisao && y <= alcanceVisao)
            {
                dest = player.transform.position;
                Rotate(player.position);
                navAgent.SetDestination(dest);

            }
            //Voltando pra casa
            else if (navAgent.velocity.sqrMagnitude < 0.0001)
            {

                // The enemy heads home only once it is almost still (sqrMagnitude under 0.0001).
                // Out of range while still moving, it keeps its last destination.
                Rotate(inicialPosition);
                dest = inicialPosition;
                navAgent.SetDestination(dest);
            }
        }
        else
        {
            // Stopping the agent keeps the path but halts movement while the player is in firing
            // range.
            navAgent.isStopped = true;
            Rotate(player.position);
        }
    }
    public bool GetAttacking()
    {
        return attacking;
    }
    IEnumerator DamageAnimation(int dano)
    {
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.white;
    }
}
