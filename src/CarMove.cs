/*
 * Drives a car left at a steady speed in physics steps, and a front sensor can stop and restart
 * it. speed holds the configured cruising value and speedend the speed in use. The car destroys
 * itself once it passes x = -12.
 */
using System;
using UnityEngine;

public class CarMove : MonoBehaviour
{
    System.Random random = new System.Random();

    [SerializeField]
    private float speed;
    private float speedend;
    private Animator anim;

    void Start()
    {
        speedend = speed;
        anim = GetComponent<Animator>();

        anim.SetBool("running", true);
    }

    void Update()
    {
        if(transform.position.x < -12)
        {
            Deletar();
        }
    }

    private void FixedUpdate()
    {
        transform.position += Vector3.left * Time.fixedDeltaTime * speedend;
    }

    /// <summary>
    /// A value of 1 restores cruising speed and the running animation. Any other value stops the
    /// car.
    /// </summary>
    public void StopCar(int value)
    {
        if(value == 1) 
        {
            speedend = speed;
            anim.SetBool("running", true);
        }
        else
        {
            speedend = 0;
            anim.SetBool("running", false);
        }
    }
    private void Deletar()
    {
        Destroy(gameObject);
    }
}
