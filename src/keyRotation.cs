/*
 * Spins a key pickup around z at speedRotation degrees per second. When the player touches it, it
 * removes itself and shows keyMenu.
 */
using UnityEngine;

public class keyRotation : MonoBehaviour
{
    [SerializeField]
    float speedRotation;
    [SerializeField]
    private GameObject keyMenu;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        transform.Rotate(Vector3.forward * speedRotation * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Destroy is deferred to the end of the frame, so the next line still runs.
            Destroy(gameObject);
            keyMenu.SetActive(true);
        }
    }
}
