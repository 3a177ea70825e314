// Stand-in for the game's PHP server: answers cadastro.php and entrar.php under the address in
// GAME_SERVER, keeping the accounts in memory while it runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class GameServer
{
    record Conta(string email, string senha);

    static readonly ConcurrentDictionary<string, Conta> contas = new ConcurrentDictionary<string, Conta>();

    public static void Main()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://localhost:8085/jogo/rotinas/";
        Start(url);
        Console.WriteLine("servidor em " + url);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Listens at the url, which ends with a slash, until the process ends.
    /// </summary>
    public static void Start(string url)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                Answer(listener.GetContext());
            }
        }) { IsBackground = true }.Start();
    }

    static void Answer(HttpListenerContext context)
    {
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string usuario = form["usuario"] ?? "", senha = form["senha"] ?? "", resposta;
        if (context.Request.Url.AbsolutePath.EndsWith("/cadastro.php"))
        {
            resposta = contas.TryAdd(usuario, new Conta(form["email"] ?? "", senha))
                ? "Usuario " + usuario + " cadastrado com sucesso"
                : "Usuario " + usuario + " ja existe";
        }
        else if (context.Request.Url.AbsolutePath.EndsWith("/entrar.php"))
        {
            resposta = contas.TryGetValue(usuario, out Conta conta) && conta.senha == senha
                ? JsonSerializer.Serialize(new { status = "ok", conta.email, usuario })
                : JsonSerializer.Serialize(new { status = "erro" });
        }
        else
        {
            context.Response.StatusCode = 404;
            resposta = "Not Found";
        }
        byte[] corpo = Encoding.UTF8.GetBytes(resposta);
        context.Response.OutputStream.Write(corpo);
        context.Response.Close();
    }
}
