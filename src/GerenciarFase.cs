/*
 * Manages a level: Escape toggles the pause panel and Time.timeScale, buttons load scenes, and
 * panels show game over and level end. Life icons are found by name as "Life (1)" to "Life (14)".
 * hp starts at 10 and serves as the index of the last visible icon, so Damage and RecuperarVida
 * hide and show icons through it.
 */
using UnityEngine;
using UnityEngine.Playables;

public class GerenciarFase : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField]
    GameObject pause;
    [SerializeField]
    GameObject gameOver;
    private GameObject[] lifes = new GameObject[15];
    [SerializeField]
    private string fase;
    [SerializeField]
    private GameObject player;
    [SerializeField]
    GameObject fimDeFase;
    private int hp;
    private bool pausado;
    [SerializeField]
    private string proximaFase;

    void Start()
    {
        hp = 10;
        // Index 0 is never filled, so the icons use indices 1 to 14.
        for (int i = 1; i < lifes.Length; i++)
        {
            lifes[i] = GameObject.Find("Life ("+ i +")");
        }
        // Icons 11 to 14 start hidden, leaving 10 visible to match hp.
        for (int i = 11; i < lifes.Length; i++)
        {
            lifes[i].SetActive(false);
        }
        pausado = false;
    }

    // Update is called once per frame

    void Update()
    {
        //Pause
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!pausado)
            {
                pause.SetActive(true);
                // Update still runs at timeScale 0, so Escape can unpause.
                Time.timeScale = 0f;
                pausado = true;
            }
            else
            {
                pause.SetActive(false );
                Time.timeScale = 1f;
                pausado = false;
            }
            //Menu Pause
        }
    }
    public void VoltaJogo()
    {
        pause.SetActive(false);
        Time.timeScale = 1f;
        pausado = false;
    }

    public void Menu()
    {
        // timeScale persists across scene loads, so it is reset before leaving from the pause
        // menu.
        Time.timeScale = 1f;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MenuInicial");
    }
    public void ReinicarFase()
    {
        Time.timeScale = 1f;
        UnityEngine.SceneManagement.SceneManager.LoadScene(fase);
    }
    public void GameOver()
    {
        gameOver.SetActive(true);
    }

    public void Damage()
    {
        // Hides icon number hp, then lowers hp. Example: at hp 10, icon 10 is hidden and hp
        // becomes 9.
        lifes[hp].SetActive(false);
        hp--;
    }

    public void RecuperarVida(int i)
    {
        int limite = hp + i;
        // Shows the icons above hp through limite. Example: hp 8 and i = 2 re-show icons 9 and
        // 10, leaving hp at 10. Icons at 15 and above are skipped, but hp still grows.
        while (hp < limite)
        {
            hp++;
            if(hp < lifes.Length)
            {
                lifes[hp].SetActive(true);
            }
        }
    }

    public void AtivarFim()
    {
        fimDeFase.SetActive(true) ;
    }

    public void ProximaFase()
    {
        // Loads the scene named in proximaFase.
        UnityEngine.SceneManagement.SceneManager.LoadScene(proximaFase);
    }
}
