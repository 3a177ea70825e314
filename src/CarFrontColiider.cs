using UnityEngine;

public class CarFrontColiider : MonoBehaviour
{
    private CarMove car;
    // Start is called before the first frame update
    void Start()
    {
        car = GetComponentInParent<CarMove>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Another car entering the front trigger halts this car, so cars queue instead of overlapping.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Car"))
        {
            car.StopCar(0);
        }
    }

    /// <summary>
    /// The car resumes only when the car ahead leaves the trigger; 1 means go.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Car"))
        {
            car.StopCar(1);
        }
    }
}
