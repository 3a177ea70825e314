using UnityEngine;
using UnityEngine.UI;

public class MenuOpcoes : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private AudioSource som;
    void Start()
    {
        // Without a saved volume the sound plays at 0.8 and the slider keeps its scene value.
        if (PlayerPrefs.HasKey("volume"))
        {
            som.volume = PlayerPrefs.GetFloat("volume");
            slider.value = PlayerPrefs.GetFloat("volume");
        }
        else
        {
            som.volume = 0.8f;
        }


        // Adiciona um ouvinte ao slider para capturar qualquer alteração no valor
        slider.onValueChanged.AddListener((v) =>
        {
            Debug.Log(v);
            som.volume = v;
            PlayerPrefs.SetFloat("volume", v);

        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
