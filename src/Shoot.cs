using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField]
    private Transform armPosition;
    [SerializeField]
    private GameObject bulletP;
    private Shooter shooter;
    [SerializeField]
    private float speedShoot;

    void Start()
    {
        shooter = GetComponent<Shooter>();
        StartCoroutine(Attack());
    }

    /// <summary>
    /// Runs for the object's lifetime and checks every 2 seconds, so the fire rate is at most one
    /// bullet every 2 seconds.
    /// </summary>
    IEnumerator Attack()
    {
        while (true)
        {
            // Se o player estiver dentro do chatAttack entra no if
            if (shooter.GetAttacking())
            {

                //Respawnar o bullet na sua posição e inclinação
                GameObject newBullet = Instantiate(bulletP, armPosition.position, armPosition.rotation);
                // The bullet travels along the arm's negative x axis, matching the reversed Atan2
                // direction in Shooter.Rotate.
                newBullet.GetComponent<Rigidbody2D>().velocity = (-newBullet.transform.right) * speedShoot;
            }
            yield return new WaitForSeconds(2);
        }
    }

        // Update is called once per frame
    void Update()
    {
    }
}
