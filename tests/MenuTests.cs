/*
 * Drives the MenuInicial and DropdownSample scenes through Jogo as a player would, then checks
 * what appears on screen, what PlayerPrefs holds and what the log records. Jogo.Start seeds
 * key=value pairs that later tests read back through PlayerPrefs. Jogo.Do runs newline-separated
 * click, set, show and run commands and returns their output. The helpers Cadastrar and Entrar
 * chain the panel clicks, so a test must register before it logs in.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SavedLoginShowsTheProfile()
    {
        // A stored login should restore the session at startup, so the login button is replaced by
        // the logout button without any clicks.
        Jogo.Start("MenuInicial", "logado=logado", "emailLogado=ana@example.com", "usuarioLogado=ana");
        string shown = Jogo.Do("show");
        Assert.DoesNotContain("BtnLogin", shown);
        Assert.Contains("BtnSair", shown);
        Assert.Contains("LblEmail x=0.00 y=0.00 z=0 text=\"ana@example.com\"", shown);
        Assert.Contains("LblUsuario x=0.00 y=0.00 z=0 text=\"ana\"", shown);
    }

    [Fact]
    public void ButtonsOpenAndCloseThePanels()
    {
        Jogo.Start("MenuInicial");
        Assert.Contains("MenuLogin", Jogo.Do("click Menu Login\nshow Menu"));
        string registro = Jogo.Do("click Menu Registro\nshow Menu");
        Assert.Contains("MenuRegistro", registro);
        Assert.DoesNotContain("MenuLogin", registro);
        // VoltarLogin closes only the registration panel, leaving exactly Menu and MenuLogin
        // listed.
        Assert.Equal("Menu MenuLogin", Names(Jogo.Do("click Menu VoltarLogin\nshow Menu")));
        // Jogar and Opcoes each add a panel while MenuLogin stays open, so four names are
        // expected.
        Assert.Equal("Menu MenuLogin MenuFases MenuOpcoes", Names(Jogo.Do("click Menu Jogar\nclick Menu Opcoes\nshow Menu")));
        // VoltarMenu closes all three panels at once.
        Assert.Equal("Menu", Names(Jogo.Do("click Menu VoltarMenu\nshow Menu")));
    }

    static string Names(string shown)
    {
        // Keeps the first space-separated word of each output line, so "Menu x=0.00 ...\nMenuLogin
        // x=..." becomes "Menu MenuLogin".
        return string.Join(" ", System.Array.ConvertAll(shown.Trim().Split('\n'), l => l.Split(' ')[0]));
    }

    [Fact]
    public void RegisterSendsTheAccountToTheServer()
    {
        Jogo.Start("MenuInicial");
        Assert.Contains("Resposta do PHP: Usuario bia cadastrado com sucesso", Cadastrar("bia"));
        // A successful registration clears the email field.
        Assert.Contains("EmailRegistro x=0.00 y=0.00 z=0 text=\"\"", Jogo.Do("show EmailRegistro"));
        // The server reply logged by Entrar should report status ok for the new account.
        Assert.Contains("\"status\":\"ok\"", Entrar("bia", "123"));
    }

    [Fact]
    public void BlankFieldWarnsForTwoSecondsAndSendsNothing()
    {
        Jogo.Start("MenuInicial");
        // UsuarioRegistro is never set, which is the blank field that should block sending.
        string log = Jogo.Do("click Menu Login\nclick Menu Registro\nset EmailRegistro bia@example.com\nset SenhaRegistro 123\nclick Menu Registrar\nrun 2");
        Assert.DoesNotContain("Resposta do PHP", log);
        Assert.Contains("text=\"Preencha todos os campos corretamente\"", Jogo.Do("show TxtAviso"));
        // The password field is cleared even though nothing was sent.
        Assert.Contains("text=\"\"", Jogo.Do("show SenhaRegistro"));
        // After enough simulated time, show returns nothing for TxtAviso, so the warning no longer
        // appears.
        Assert.Equal("", Jogo.Do("run 99\nshow TxtAviso"));
        // A blank password on the login panel gives the same warning.
        Assert.Contains("text=\"Preencha todos os campos corretamente\"", Jogo.Do("click Menu VoltarLogin\nset UsuarioLogin bia\nclick Menu Logar\nshow TxtAviso"));
    }

    /// <summary>
    /// Registers the user with password 123 from the login panel, leaving the registration open.
    /// </summary>
    static string Cadastrar(string usuario)
    {
        return Jogo.Do("click Menu Login\nclick Menu Registro\nset EmailRegistro " + usuario + "@example.com\nset UsuarioRegistro " + usuario + "\nset SenhaRegistro 123\nclick Menu Registrar\nrun 2");
    }

    static string Entrar(string usuario, string senha)
    {
        // The three run steps leave time for the server reply before the caller inspects the
        // result.
        return Jogo.Do("click Menu VoltarLogin\nset UsuarioLogin " + usuario + "\nset SenhaLogin " + senha + "\nclick Menu Logar\nrun 3");
    }

    [Fact]
    public void LoginSavesTheUserAndSwapsTheButtons()
    {
        Jogo.Start("MenuInicial");
        Cadastrar("ana");
        Entrar("ana", "123");
        string shown = Jogo.Do("show");
        // After a live login the label carries the "Usuário: " prefix, unlike the bare name
        // restored from saved prefs.
        Assert.Contains("LblUsuario x=0.00 y=0.00 z=0 text=\"Usuário: ana\"", shown);
        Assert.Contains("BtnSair", shown);
        Assert.DoesNotContain("BtnLogin", shown);
        Assert.DoesNotContain("MenuLogin", shown);
        Assert.Equal("ana@example.com", PlayerPrefs.GetString("emailLogado"));
    }

    [Fact]
    public void WrongPasswordWarns()
    {
        Jogo.Start("MenuInicial");
        Cadastrar("ana");
        Entrar("ana", "321");
        Assert.Contains("text=\"Usuario ou senha invalidos\"", Jogo.Do("show TxtAviso"));
        Assert.Contains("MenuLogin", Jogo.Do("show Menu"));
        // A failed login leaves the saved state at deslogado.
        Assert.Equal("deslogado", PlayerPrefs.GetString("logado"));
    }

    [Fact]
    public void LogoutForgetsTheLogin()
    {
        Jogo.Start("MenuInicial", "logado=logado", "emailLogado=ana@example.com", "usuarioLogado=ana");
        string shown = Jogo.Do("click Menu SairLogin\nshow");
        Assert.Contains("BtnLogin", shown);
        Assert.DoesNotContain("BtnSair", shown);
        Assert.Contains("LblUsuario x=0.00 y=0.00 z=0 text=\"\"", shown);
        // Logging out removes the key rather than blanking it.
        Assert.False(PlayerPrefs.HasKey("usuarioLogado"));
    }

    [Fact]
    public void UnlockedLevelsShowAndFase1Loads()
    {
        // Only Fase2 is seeded as unlocked, so Fase3 should stay hidden.
        Jogo.Start("MenuInicial", "Fase2=true");
        string shown = Jogo.Do("click Menu Jogar\nrun 1\nshow Fase");
        Assert.Contains("Fase2", shown);
        Assert.DoesNotContain("Fase3", shown);
        Assert.Contains("Player", Jogo.Do("click Menu Fase1\nrun 1\nshow Player"));
    }

    [Fact]
    public void VolumeIsSavedAndRestoredAtTheNextStart()
    {
        Jogo.Start("MenuInicial");
        Assert.Contains("text=\"0.8\"", Jogo.Do("click Menu Opcoes\nshow Volume"));
        Assert.Equal(0.8f, Jogo.Find("Menu").GetComponent<AudioSource>().volume);
        Assert.Contains("0.3", Jogo.Do("set Volume 0.3"));
        Assert.Equal(0.3f, Jogo.Find("Menu").GetComponent<AudioSource>().volume);
        // The volume must reach the PlayerPrefs.txt file on disk, because the restart below reads
        // it back from there.
        Assert.Contains("volume=0.3", System.IO.File.ReadAllText("PlayerPrefs.txt"));
        // Restarting through Host.Start with no seeds proves that the 0.3 comes from the saved
        // file.
        Host.Start("MenuInicial");
        Assert.Contains("text=\"0.3\"", Jogo.Do("click Menu Opcoes\nshow Volume"));
        Assert.Equal(0.3f, Jogo.Find("Menu").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void SairQuits()
    {
        Jogo.Start("MenuInicial");
        Jogo.Do("click Menu Sair");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void DropdownSampleShowsTheValuesOrTheError()
    {
        Jogo.Start("DropdownSample");
        Assert.Contains("text=\"Error: Please make a selection\"", Jogo.Do("click Dropdown OnButtonClick\nshow Texto"));
        // Setting DropdownB to 2 replaces the error with the selected values joined by " - ".
        Assert.Contains("text=\"Selected values:\\n0 - 2\"", Jogo.Do("set DropdownB 2\nclick Dropdown OnButtonClick\nshow Texto"));
    }
}
