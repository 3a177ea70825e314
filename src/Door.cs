/*
 * Controls a locked door. It shows an interaction hint once, and when E is pressed within 0.2
 * units it either warns that the door is locked or, if the player holds the key, swings it open
 * and removes its collider.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Door : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField]
    private Transform player;
    private PlayerController playerScript;
    [SerializeField]
    private TextMeshProUGUI avisos;
    private float distancia;
    [SerializeField]
    private float speedRotate;
    [SerializeField]
    private GameObject keyMenu;
    [SerializeField]
    GameObject cover;
    
    void Start()
    {
        playerScript = player.GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        distancia = Vector2.Distance(player.position, transform.position);

        // The flag lives in PlayerPrefs, so the hint appears once across sessions until the key is
        // cleared. On the frame the hint starts, E is not checked.
        if (player.transform.position.x > -8 && PlayerPrefs.GetInt("AvisoInteracao") != 1)
        {
            StartCoroutine(AvisoInteracao());
            PlayerPrefs.SetInt("AvisoInteracao", 1);
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.E) && distancia < 0.2f)
            {
                if (!playerScript.GetKey())
                {
                    StartCoroutine(PrecisaDeChave());
                }
                else
                {
                    StartCoroutine(OpenDoor());
                    
                    // The cover is hidden at once, while the door is still turning.
                    cover.SetActive(false);
                }

            }
        }
    }
    IEnumerator OpenDoor()
    {
        float a = 0;
        // The loop yields each frame, so the door turns over several frames at speedRotate degrees
        // per second.
        while(a <= 90)
        {
            transform.Rotate(0,0, -speedRotate * Time.deltaTime);
            // The loop ends once the total turned passes 90. Example: speedRotate 90 takes a
            // little over one second.
            a += speedRotate * (Time.deltaTime);
            yield return null;
        }
        // Removing the first collider found on the door or its children lets the player walk
        // through. Hiding keyMenu clears the held-key display.
        Destroy(GetComponentInChildren<Collider2D>());
        keyMenu.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Shows the locked message for one second, then clears and hides the text.
    /// </summary>
    IEnumerator PrecisaDeChave()
    {
        avisos.gameObject.SetActive(true);
        avisos.text = "Essa porta está trancada.";
        yield return new WaitForSeconds(1f);
        avisos.text = "";
        avisos.gameObject.SetActive(false);
    }

    IEnumerator AvisoInteracao()
    {
        avisos.gameObject.SetActive(true);
        avisos.text = "Interaja com portas usando E";
        yield return new WaitForSeconds(3f);
        avisos.text = "";
        avisos.gameObject.SetActive(false);
    }
}
