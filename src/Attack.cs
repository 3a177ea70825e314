/*
 * Runs the executive's punch as a timed swing and hurts the player it touches. Punch starts
 * PunchGo, which first calls RunAttack on the executive, then turns the executive object each
 * frame until about 90 degrees, then calls StopAttack. The trigger on this object takes 1 HP from
 * the player found by name in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour
{
    [SerializeField]
    GameObject executive;
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Punch(float speed)
    {
        StartCoroutine(PunchGo(speed));
    }
    public IEnumerator PunchGo(float speed)
    {
        executive.GetComponent<Executive>().RunAttack();
        float n = 0;
        while (n < 90)
        {
            // n adds up the same angle the Rotate call turns. Example: speed 180 at 0.02 s per
            // frame adds 3.6 per frame, so the loop ends after about 25 frames.
            n += Time.deltaTime * speed;
            executive.transform.Rotate(0, 0, Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
        executive.GetComponent<Executive>().StopAttack();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            player.GetComponent<PlayerController>().ReceberDano(1);
        }
    }
}
