using UnityEngine;

public class CameraControler : MonoBehaviour
{
    // Start is called before the first frame update
    private Transform playerPosition;
    void Start()
    {
        playerPosition = GameObject.FindGameObjectWithTag("Player").transform; 
    }

    // Update is called once per frame
    void Update()
    {
        // gameObject = camera
        gameObject.transform.position = new Vector3(playerPosition.position.x, playerPosition.position.y, -9);
    }
}
