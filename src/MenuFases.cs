using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuFases : MonoBehaviour
{
    [SerializeField]
    private GameObject fase2;
    [SerializeField]
    private GameObject fase3;
    [SerializeField]
    private GameObject fase4;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //Desbloquear fase 2
        if(PlayerPrefs.GetString("Fase2") == "true")
        {
            fase2.gameObject.SetActive(true);
        }
        //Desbloquear fase 3
        if (PlayerPrefs.GetString("Fase3") == "true")
        {
            fase3.gameObject.SetActive(true);
        }
        //Desbloquear fase 4
        if (PlayerPrefs.GetString("Fase4") == "true")
        {
            fase4.gameObject.SetActive(true);
        }
    }
}
