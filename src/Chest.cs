/*
 * Opens a chest when E is pressed within 0.3 units of the player, which only fires the "unlock"
 * animator trigger. Curar is public, and the open flag limits it to one heal. It shows life for
 * 1.5 seconds, then gives the player 2 HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour
{
    [SerializeField]
    private Transform player;
    private Animator animator;
    [SerializeField]
    GameObject life;
    private bool open;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && Vector2.Distance(transform.position, player.position) < 0.3f)
        {
            animator.SetTrigger("unlock");
        }
    }

    public void Curar()
    {
        if (!open)
        {
            open = true;
            StartCoroutine(Cura());
            
        }
        
    }

    private IEnumerator Cura()
    {
        life.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        life.SetActive(false);
        player.GetComponent<PlayerController>().ReceberCura(2);
    }
}
