/*
 * Drives the start menu: panel switching, level selection, quitting, and sign-up and login through
 * the Banco component on the same GameObject. Login state is kept in PlayerPrefs under "logado"
 * ("logado", "erro" or "deslogado") along with the stored user and email. Start calls
 * VerificarLogin to restore the profile labels. Registrar and Logar validate the input fields,
 * then run Banco coroutines. RealizarLogin waits for EnviarLogin to finish before reading the
 * result, and SairLogin resets the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MenuInicial : MonoBehaviour
{
    [SerializeField]
    private GameObject menuRegistro;
    [SerializeField]
    private GameObject menuLogin;
    [SerializeField]
    private GameObject menuFases;
    [SerializeField]
    private GameObject menuOpcoes;
    [SerializeField]
    private TMP_InputField usuarioLogin;
    [SerializeField]
    private TMP_InputField senhaLogin;
    [SerializeField]
    private TMP_InputField emailRegistro;
    [SerializeField]
    private TMP_InputField usuarioRegistro;
    [SerializeField]
    private TMP_InputField senhaRegistro;
    [SerializeField]
    private GameObject btnLogin;
    [SerializeField]
    private GameObject btnSair;
    [SerializeField]
    private GameObject fase1;
    [SerializeField]
    private GameObject fase2;
    [SerializeField]
    private GameObject fase3;
    [SerializeField]
    private GameObject fase4;
    [SerializeField]
    private TextMeshProUGUI txtAviso;
    [SerializeField]
    GameObject txtAvisoObjct;

    //Label de email e nome para o perfil do usuario
    [SerializeField]
    TextMeshProUGUI lblEmail;
    [SerializeField]
    TextMeshProUGUI lblUsuario;

    private void Start()
    {
        VerificarLogin();
    }
    public void VerificarLogin()
    {
        // Only the exact value "logado" changes the buttons and labels. Any other value leaves the
        // scene's default layout.
        if (PlayerPrefs.GetString("logado") == "logado")
        {
            btnLogin.SetActive(false);
            btnSair.SetActive(true);

            lblEmail.text = PlayerPrefs.GetString("emailLogado");
            lblUsuario.text = PlayerPrefs.GetString("usuarioLogado");
        }
    }

    //Jogar
    public void Jogar()
    {
        menuFases.SetActive(true);
        
    }
    public void Fase1() 
    {
        SceneManager.LoadScene("Fase1");
    }

    //Sair do jogo
    public void Sair()
    {
        Application.Quit();
    }
    //Abrir menu de login
    public void Login()
    {
        menuLogin.SetActive(true);
    }
    //Abrir menu de registro
    public void Registro()
    {
        menuRegistro.SetActive(true);
        // The login panel is hidden so only the sign-up panel shows. VoltarLogin reverses this.
        menuLogin.SetActive(false);
    }
    //Abrir menu de Opcoes
    public void Opcoes()
    {
        menuOpcoes.SetActive(true);
    }

    //retorna para o menu
    public void VoltarMenu()
    {
        menuLogin.SetActive(false);
        menuFases.SetActive(false);
        menuOpcoes.SetActive(false);
    }

    //retorna para o menu de login
    public void VoltarLogin()
    {
        menuLogin.SetActive(true);
        menuRegistro.SetActive(false);
    }

    //Registrar com email nome de usuario e senha
    public void Registrar()
    {
        //Instancia Class Banco
        Banco banco = GetComponent<Banco>();

        //Pega Valor do input
        string valorEmailRegistro = emailRegistro.text;
        string valorUsuarioRegistro = usuarioRegistro.text;
        string valorSenhaRegistro = senhaRegistro.text;

        // All three fields must be non-empty. The inputs are cleared below whether or not anything
        // was sent.
        if (valorEmailRegistro != "" && valorEmailRegistro != null && valorUsuarioRegistro != "" && valorUsuarioRegistro != null && valorSenhaRegistro != "" && valorSenhaRegistro != null )
        {
           // Banco takes the name first and then the email, so the order here differs from the
           // field order above.
           StartCoroutine(banco.EnviarCadastro(valorUsuarioRegistro, valorEmailRegistro, valorSenhaRegistro));
            
        }
        else
        {           
            StartCoroutine(Campos());
        }

        // The values were already copied into locals, so clearing the inputs does not affect the
        // running request.
        emailRegistro.text = "";
        usuarioRegistro.text = "";
        senhaRegistro.text = "";
    }

    //Realiza login 
    public void Logar()
    {
        string valorUsuarioLogin = usuarioLogin.text;
        string valorSenhaLogin = senhaLogin.text;

        if(valorUsuarioLogin != "" && valorUsuarioLogin != null && valorSenhaLogin != "" && valorSenhaLogin != null)
        {
            StartCoroutine(RealizarLogin(valorUsuarioLogin, valorSenhaLogin));
        }
        else
        {
            StartCoroutine(Campos());
        }
    }

    private IEnumerator RealizarLogin(string usuario, string senha)
    {
        Banco banco = GetComponent<Banco>();
        
        // Yielding on StartCoroutine waits until EnviarLogin ends, so the PlayerPrefs it writes
        // are in place before the checks below.
        yield return StartCoroutine(banco.EnviarLogin(usuario, senha));
        // Aguarda a resposta do login
        usuarioLogin.text = "";
        senhaLogin.text = "";                             
        while (PlayerPrefs.GetString("logado") == "deslogado")
        {
            yield return null;
        }

        // A value of "logado" means success. Any other value, for example "erro", is reset to
        // "deslogado" and shows the invalid-login message.
        if (PlayerPrefs.GetString("logado") == "logado")
        {
            // Login bem-sucedido
            lblUsuario.text = "Usuário: " + PlayerPrefs.GetString("usuarioLogado");
            // Here the user label gets the "Usuário: " prefix, while VerificarLogin shows the bare
            // name.
            lblEmail.text = PlayerPrefs.GetString("emailLogado");
            menuLogin.SetActive(false);
            btnLogin.SetActive(false);
            btnSair.SetActive(true);
            
        }
        else
        {
            // Login com erro
            PlayerPrefs.SetString("logado", "deslogado");
            StartCoroutine(ErroLogin());

        }
    }

    //Sair da conta logada
    public void SairLogin()
    {
        // Logout stores "deslogado" rather than deleting the key, so VerificarLogin leaves the
        // login button visible on the next start.
        PlayerPrefs.SetString("logado", "deslogado");
        PlayerPrefs.DeleteKey("emailLogado");
        PlayerPrefs.DeleteKey("usuarioLogado");
        PlayerPrefs.DeleteKey("senhaLogado");

        btnLogin.SetActive(true);
        btnSair.SetActive(false);

        lblEmail.text = "";
        lblUsuario.text = "";
    }

    private IEnumerator Campos()
    {
        // Shows the fill-all-fields warning for 2 seconds, then hides it and clears the text.
        txtAvisoObjct.SetActive(true);
        txtAviso.text = "Preencha todos os campos corretamente";
        yield return new WaitForSeconds(2f);
        txtAvisoObjct.SetActive(false);
        txtAviso.text = "";

    }

    private IEnumerator ErroLogin()
    {
        // Uses the same warning text object as Campos for 2 seconds.
        txtAvisoObjct.SetActive(true);
        txtAviso.text = "Usuario ou senha invalidos";
        yield return new WaitForSeconds(2f);
        txtAvisoObjct.SetActive(false);
        txtAviso.text = "";

    }
}
