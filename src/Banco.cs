/*
 * Sends sign-up and login forms by HTTP POST to PHP scripts under phpScriptURL and stores the
 * login result in PlayerPrefs. Both methods are coroutines that the caller has to run with
 * StartCoroutine, and each yields until its request finishes. Sign-up only logs the reply. Login
 * parses the JSON reply into LoginResponse and writes the keys "logado", "emailLogado" and
 * "usuarioLogado", which MenuInicial reads after the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Banco : MonoBehaviour
{
    [SerializeField]
    string phpScriptURL = "https://game-server.example/jogo/rotinas/";

    //va la no banco de dados e salva o email usuario e senha
    public IEnumerator EnviarCadastro(string nome, string email, string senha)
    {
        WWWForm form = new WWWForm();
        form.AddField("usuario", nome);
        form.AddField("email", email);
        form.AddField("senha", senha);

        using UnityWebRequest www = UnityWebRequest.Post(phpScriptURL + "cadastro.php", form);
        // The using declaration disposes the request when the coroutine ends. The yield waits
        // until the server replies or the request fails.
        yield return www.SendWebRequest();

        // Only connection and protocol errors are logged as errors. Every other result goes to the
        // else branch.
        if (www.result == UnityWebRequest.Result.ConnectionError ||
            www.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError("Erro na solicitação HTTP: " + www.error);
        }
        else
        {
            Debug.Log("Resposta do PHP: " + www.downloadHandler.text);
        }
    }
    public IEnumerator EnviarLogin(string nome, string senha)
    {
        WWWForm form = new WWWForm();
        form.AddField("usuario", nome);
        form.AddField("senha", senha);

        using UnityWebRequest www = UnityWebRequest.Post(phpScriptURL + "entrar.php", form);
        yield return www.SendWebRequest();

        if (www.result == UnityWebRequest.Result.ConnectionError ||
            www.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError("Erro na solicitação HTTP: " + www.error);
        }
        else
        {
            // JsonUtility fills fields by matching key names. Keys absent from the reply leave
            // their field null.
            LoginResponse response = JsonUtility.FromJson<LoginResponse>(www.downloadHandler.text);
            Debug.Log("Resposta do PHP: " + www.downloadHandler.text);

            Debug.Log("Email: " + response.email);
            Debug.Log("Status: " + response.status);

            // Verifica se o login foi bem-sucedido
            if (response.status == "ok")
            {
                //realizar login para o usuario
                PlayerPrefs.SetString("emailLogado", response.email);
                PlayerPrefs.SetString("usuarioLogado", response.usuario);
                PlayerPrefs.SetString("logado", "logado");
            }
            else
            {
                // Any status other than exactly "ok" counts as failure. The email and user saved
                // by an earlier login are left in place.
                PlayerPrefs.SetString("logado", "erro");
            }
        }
    }

    // Classe de exemplo para encapsular a resposta JSON
    public class LoginResponse
    {
        /// <summary>
        /// These names have to match the JSON keys the server sends, or the fields stay null.
        /// </summary>
        public string status;
        public string email;
        public string usuario;
    }
}
