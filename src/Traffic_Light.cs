/*
 * Drives a traffic light through three named Light2D objects and a collision object found by name
 * at Start. Green colors the main light green, colors the other two red and disables the
 * collision; Red reverses all three and enables it; Orange changes only the colors. Each frame,
 * the sprite's sorting order is switched based on the player's height relative to the light.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Traffic_Light : MonoBehaviour
{
    private GameObject collision;
    private Transform playerPosition;
    private SpriteRenderer spriteRenderer;    

    private Color green, red, orange;
    private Light2D lightTraffic;
    private Light2D lt1;
    private Light2D lt2;    

    // Start is called before the first frame update
    void Start()
    {
        collision = GameObject.Find("Traffic_Collision");
        playerPosition = GameObject.FindGameObjectWithTag("Player").transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
        lightTraffic = GameObject.Find("Light2DTL").GetComponent<Light2D>();
        lt1 = GameObject.Find("Light2DTL1").GetComponent<Light2D>();
        lt2 = GameObject.Find("Light2DTL2").GetComponent<Light2D>();

        ColorUtility.TryParseHtmlString("#8FFF58", out green);
        ColorUtility.TryParseHtmlString("#ffce63", out orange);
        ColorUtility.TryParseHtmlString("#ff5145", out red);
    }

    // Update is called once per frame
    void Update()
    {

        // Compares offset points below each pivot. For a light at y = 2 the threshold is 1.29; a
        // player at y = 1.5 gives 1.202, which is below it, so the order becomes 3.
        if (playerPosition.position.y - 0.298 < transform.position.y - 0.71)
        {
            spriteRenderer.sortingOrder = 3;
        }
        else
        {
            spriteRenderer.sortingOrder = 11;
        }
    }


    public void Green()
    {
        collision.SetActive(false);

        lightTraffic.color = green;
        lt1.color = red;
        lt2.color = red;
    }

    /// <summary>
    /// The collision object stays in whatever state the previous Green or Red call left it.
    /// </summary>
    public void Orange()
    {

        lightTraffic.color = orange;
        lt1.color = red;
        lt2.color = red;
    }

    public void Red()
    {
        collision.SetActive(true);

        lightTraffic.color = red;
        lt1.color = green;
        lt2.color = green;
    }
}
