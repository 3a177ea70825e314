/*
 * Holds the player's health (starting at 10), a damage flag and a key flag. Taking damage reduces
 * hp, turns the sprite red for half a second, and reports to the GerenciarFase component on the
 * object named GerenciadorFase, which is also told about game over and healing. PlayerSounds polls
 * the damage flag each frame and clears it after playing the hurt sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private int hp = 10;
    GameObject gerenciadorFase;
    Animator anim;
    SpriteRenderer spriteRenderer;
    private bool damage;
    private bool key;
    // Start is called before the first frame update
    void Start()
    {

        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        gerenciadorFase = GameObject.Find("GerenciadorFase");
    }

    public int GetHP()
    {
        return hp;
    }
    public void ReceberDano(int dano)
    {
        // PlayerSounds reads this flag on its next Update, plays the damage sound and resets it
        // through SetDamage.
        damage = true;
        spriteRenderer.color = Color.red;
        hp -= dano;
        gerenciadorFase.GetComponent<GerenciarFase>().Damage();
        Debug.Log("Vida: " + hp.ToString());
        if(hp <= 0)
        {
            // Destroy takes effect at the end of the frame, so GameOver and the coroutine below
            // still run on the same call.
            Destroy(gameObject, 0);
            gerenciadorFase.GetComponent<GerenciarFase>().GameOver();
        }

        StartCoroutine(DamageAnimation(dano));
    }

    public void ReceberCura(int i)
    {
        // No upper limit is applied, so healing can raise hp above its starting 10.
        hp += i;
        gerenciadorFase.GetComponent<GerenciarFase>().RecuperarVida(i);
    }

    IEnumerator DamageAnimation(int dano)
    {
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.white;
    }

    public void EndAnimationAttack()
    {
        anim.SetBool("attack", false);
    }

    public void SetDamage(bool b)
    {
        damage = b;
    }

    public bool GetDamage()
    {
        return damage;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Key"))
        {
            key = true;
        }
    }

    public bool GetKey()
    {
        return key;
    }

}
