/*
 * Handles the player's melee attack: on a Fire1 press, it plays the attack animation and sound on
 * the Player-tagged object and finds every collider on the enemy layers within a circle around
 * this object. Each Executive or Shooter found takes 20 damage only if it lies on the side the
 * player faces, judged from this object's z rotation against the angles Player.FlipY assigns.
 * Attack clears canAttack, and a coroutine started right after it sets the flag back one second
 * later, which limits attacks to one per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAtaque : MonoBehaviour
{
    /// <summary>
    /// Radius of the hit circle, also drawn as a gizmo when the object is selected.
    /// </summary>
    [SerializeField] private float ataqueAlcance = 0.5f;
    [SerializeField] private LayerMask layerInimigos;
    private bool canAttack = true;
    private Animator anim;
    private GameObject player;
    PlayerSounds sound;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player"); 
        anim = player.GetComponent<Animator>();
        sound = player.GetComponentInParent<PlayerSounds>();
    }

    // Update is called once per frame
    void Update()
    {
        // GetButtonDown is true only on the press frame, and the cleared flag blocks further
        // presses until the cooldown ends.
        if (Input.GetButtonDown("Fire1") && canAttack)
        {
            Attack();
            StartCoroutine(CantAttack());
        }   
    }

    IEnumerator CantAttack()
    {
        yield return new WaitForSeconds(1f);
        canAttack = true;
    }

    void Attack()
    {
        canAttack = false;
        // Nothing here clears this flag; PlayerController.EndAnimationAttack sets it back to
        // false.
        anim.SetBool("attack", true);
        sound.Attack();
        Collider2D[] inimigosAtacados = Physics2D.OverlapCircleAll(transform.position, ataqueAlcance, layerInimigos);

        foreach (Collider2D c in inimigosAtacados)
        {
            // Offset from the player to the enemy; its signs decide the side. For example, an
            // enemy at (3,1) and a player at (2,1) give (1,0), which is hit only when facing z
            // 180.
            Vector2 dif = c.transform.position - player.transform.position;


            // At most one branch applies per enemy. Facing 270 with dif (0.5,0.3): the first test
            // fails on the angle, the second fails because dif.x > 0, and the third hits. An enemy
            // with dif.x of exactly 0 counts as being on the left.
            if(c.GetComponent<Executive>() != null)
            {
                // Facing map: z 180 faces +x, 0 faces -x, 270 faces +y, 90 faces -y. The angle read
                // back from the rotation may differ slightly from what FlipY assigns, so it is
                // compared approximately.
                if (dif.x > 0 && Mathf.Approximately(transform.eulerAngles.z, 180f))
                {
                    c.GetComponent<Executive>().ReceberDano(20);
                }
                else if (dif.x <= 0 && Mathf.Approximately(transform.eulerAngles.z, 0f))
                {
                    c.GetComponent<Executive>().ReceberDano(20);
                }
                else if (dif.y > 0 && Mathf.Approximately(transform.eulerAngles.z, 270f))
                {
                    c.GetComponent<Executive>().ReceberDano(20);
                }
                else if (dif.y <= 0 && Mathf.Approximately(transform.eulerAngles.z, 90f))
                {
                    c.GetComponent<Executive>().ReceberDano(20);
                }

            }

            // The same side rules apply to Shooter; an object carrying both components is damaged
            // by each.
            if (c.GetComponent<Shooter>() != null)
            {
                if (dif.x > 0 && Mathf.Approximately(transform.eulerAngles.z, 180f))
                {
                    c.GetComponent<Shooter>().ReceberDano(20);
                }
                else if (dif.x <= 0 && Mathf.Approximately(transform.eulerAngles.z, 0f))
                {
                    c.GetComponent<Shooter>().ReceberDano(20);
                }
                else if (dif.y > 0 && Mathf.Approximately(transform.eulerAngles.z, 270f))
                {
                    c.GetComponent<Shooter>().ReceberDano(20);
                }
                else if (dif.y <= 0 && Mathf.Approximately(transform.eulerAngles.z, 90f))
                {
                    c.GetComponent<Shooter>().ReceberDano(20);
                }

            }

        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, ataqueAlcance);
    }

    public bool GetCanAttack()
    {
        return canAttack;
    }
}
