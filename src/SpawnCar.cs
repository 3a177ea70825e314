/*
 * Spawns a car every 0.2 seconds without end, picking one of three car prefabs and one of three
 * lane heights at x = 48 independently at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnCar : MonoBehaviour
{
    [SerializeField] private GameObject carR, carG, carB;
    private GameObject car;
    private Vector3 position;
    System.Random random;
    // Start is called before the first frame update
    void Start()
    {
        
        random = new System.Random();
        StartCoroutine(SpawnCars());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator SpawnCars()
    {
        while (true)
        {
            // Next(1,4) excludes its upper bound and yields 1 to 3, so both switches always assign
            // car and position before Instantiate.
            int randomPosition = random.Next(1, 4);
            int randomColor = random.Next(1, 4);
            // The wait comes before each spawn, so the first car appears 0.2 s after Start, and
            // the loop ends only when the coroutine is stopped or the object is destroyed.
            yield return new WaitForSeconds(0.2f);
            switch (randomColor)
            {
                case 1: car = carR;
                    break;
                case 2: car = carG;
                    break;
                case 3: car = carB;
                    break;
            }
            switch (randomPosition)
            {
                case 1: position = new Vector3(48f,-0.32f,0);
                    break;
                case 2: position = new Vector3(48f, -0.96f, 0);
                    break;
                case 3: position = new Vector3(48f, -1.6f, 0);
                    break;
            }

            Instantiate(car, position, Quaternion.identity);
        }
    }
}
