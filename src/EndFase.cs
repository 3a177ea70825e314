using UnityEngine;

public class EndFase : MonoBehaviour
{
    [SerializeField]
    private int fase;
    [SerializeField]
    private GameObject MenuFinal;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Touching this object always unlocks "Fase2", whatever the fase field holds.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            PlayerPrefs.SetString("Fase2", "true");
            MenuFinal.SetActive(true);
        }
    }
}
