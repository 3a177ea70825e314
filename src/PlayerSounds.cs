/*
 * Plays the player's walking, attack and damage sounds. Player calls Walking every physics step,
 * which only sets a flag; Update turns that flag into a delayed walking sound through a coroutine
 * and stops the sound when the flag drops. The damage sound is triggered by polling
 * PlayerController's damage flag each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    [SerializeField] private AudioSource walkingSound;
    [SerializeField] private AudioSource attackSound;
    [SerializeField] private AudioSource damageSound;
    [SerializeField] private Player playerMovimento;
    private bool playingWalking;
    Coroutine walkingCoroutine;
    PlayerController playerController;
    // Start is called before the first frame update
    void Start()
    {
        // Looks on this object and its children, so the PlayerController can sit on a child
        // object.
        playerController = GetComponentInChildren<PlayerController>();
        playingWalking = false;
    }

    // Update is called once per frame
    void Update()
    {
        Damage();
        // The coroutine handle stays set after walk finishes, so a new one starts only after
        // walking stops and the handle is cleared. As a result, Play runs once per stretch of
        // walking, 0.2 s after it begins.
        if (playingWalking && walkingCoroutine == null)
        {
            walkingCoroutine = StartCoroutine(walk());
        }
        else if (walkingCoroutine != null && !playingWalking)
        {
            walkingSound.Stop();
            StopCoroutine(walkingCoroutine);
            walkingCoroutine = null;
        }
    }

    public void Attack()
    {
        attackSound.Play();
    }

    public void Walking(bool b)
    {
        if (b)
        {
            playingWalking = true;
        }
        else
        {
            playingWalking = false;
        }

    }

    void Damage()
    {
        if (playerController.GetDamage())
        {
            damageSound.Play();
            playerController.SetDamage(false);
        }
    }

    IEnumerator walk()
    {
        yield return new WaitForSeconds(0.2f);
        
            walkingSound.Play();
        
    }
}
