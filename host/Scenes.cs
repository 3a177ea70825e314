/*
 * Builds the game's scenes in code for the engine stub. Register maps each scene name to a
 * builder, and Engine.Load runs that builder after clearing the previous scene. Each builder makes
 * objects with Obj and attaches components with Add. Add fills each component's fields by
 * reflection from name and value pairs, so the scripts find the references a Unity scene would
 * give them. Fase1 and Fase2 share one layout and differ only in their own name and the scene that
 * follows. Objects built inactive stay out of frames and contacts until something activates them.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built from the real scripts with every serialized field they read set as
/// the scene would set it. The animator events stand in for the clips' events.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["MenuInicial"] = MenuInicial;
        Engine.Scenes["DropdownSample"] = DropdownSample;
        // The lambdas delay building until Engine.Load calls them. Fase1 leads to Fase2, and Fase2
        // leads back to MenuInicial.
        Engine.Scenes["Fase1"] = () => Fase("Fase1", "Fase2");
        Engine.Scenes["Fase2"] = () => Fase("Fase2", "MenuInicial");
    }

    static void MenuInicial()
    {
        GameObject menu = Obj("Menu");
        AudioSource musica = Add<AudioSource>(menu);
        GameObject login = Obj("MenuLogin", active: false);
        GameObject registro = Obj("MenuRegistro", active: false);
        GameObject fases = Obj("MenuFases", active: false);
        GameObject opcoes = Obj("MenuOpcoes", active: false);
        GameObject[] fase = new GameObject[5];
        // Index 0 stays null so that fase[i] matches the level number. Each level button sits one
        // unit lower than the last, so Fase3 is at y = -3 inside MenuFases. Only Fase1 starts
        // active.
        for (int i = 1; i < 5; i++)
        {
            fase[i] = Obj("Fase" + i, 0, -i, fases, i == 1);
        }
        Add<MenuFases>(fases, "fase2", fase[2], "fase3", fase[3], "fase4", fase[4]);
        Slider volume = Add<Slider>(Obj("Volume", 0, 0, opcoes));
        // The value is set before MenuOpcoes is added, so no listener hears this change. The stub
        // slider fires onValueChanged only when the value actually differs.
        volume.value = 0.8f;
        Add<MenuOpcoes>(opcoes, "slider", volume, "som", musica);
        GameObject aviso = Obj("TxtAviso", active: false);
        Add<MenuInicial>(menu, "menuRegistro", registro, "menuLogin", login, "menuFases", fases, "menuOpcoes", opcoes,
            "usuarioLogin", Field("UsuarioLogin", login), "senhaLogin", Field("SenhaLogin", login),
            "emailRegistro", Field("EmailRegistro", registro), "usuarioRegistro", Field("UsuarioRegistro", registro),
            "senhaRegistro", Field("SenhaRegistro", registro), "btnLogin", Obj("BtnLogin"), "btnSair", Obj("BtnSair", active: false),
            "fase1", fase[1], "fase2", fase[2], "fase3", fase[3], "fase4", fase[4],
            "txtAviso", Add<TextMeshProUGUI>(aviso), "txtAvisoObjct", aviso,
            "lblEmail", Add<TextMeshProUGUI>(Obj("LblEmail")), "lblUsuario", Add<TextMeshProUGUI>(Obj("LblUsuario")));
        // GameServer reads the same GAME_SERVER variable with the same default, so client and
        // server agree on the address.
        Add<Banco>(menu, "phpScriptURL", Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://localhost:8085/jogo/rotinas/");
    }

    static void DropdownSample()
    {
        GameObject sample = Obj("Dropdown");
        TMP_Dropdown a = Add<TMP_Dropdown>(Obj("DropdownA"));
        TMP_Dropdown b = Add<TMP_Dropdown>(Obj("DropdownB"), "value", -1);
        Add<DropdownSample>(sample, "text", Add<TextMeshProUGUI>(Obj("Texto")), "dropdownWithoutPlaceholder", a, "dropdownWithPlaceholder", b);
    }

    static void Fase(string fase, string proximaFase)
    {
        GameObject player = Obj("Player", -10, 1);
        // Shooter's layerPlayer mask below is 1 << 6, which matches this layer. Enemies sit on
        // layer 7, which PlayerAtaque's mask 1 << 7 selects.
        player.tag = "Player";
        player.layer = 6;
        Add<Rigidbody2D>(player);
        Circle(player, 0.3f);
        // Setting attack sends EndAnimationAttack to the player 0.3 s later, which is 15 frames at
        // 0.02 s each.
        Add<Animator>(player).OnSet("attack", 0.3f, "EndAnimationAttack");
        Add<SpriteRenderer>(player, "sortingOrder", 10);
        Player movimento = Add<Player>(player, "speed", 5f);
        Add<PlayerController>(player);
        Add<PlayerSounds>(player, "walkingSound", Add<AudioSource>(Obj("SomPasso", 0, 0, player)), "attackSound", Add<AudioSource>(Obj("SomAtaque", 0, 0, player)),
            "damageSound", Add<AudioSource>(Obj("SomDano", 0, 0, player)), "playerMovimento", movimento);
        Add<PlayerAtaque>(player, "layerInimigos", (LayerMask)(1 << 7));

        Add<CameraControler>(Obj("Main Camera", -10, 1));

        GameObject gerenciador = Obj("GerenciadorFase");
        // Fourteen life icons sit in a row at y = 5, spaced 0.5 apart: Life (1) at x = -12 + 0.5 =
        // -11.5, through Life (14) at x = -5.
        for (int i = 1; i < 15; i++)
        {
            Obj("Life (" + i + ")", -12 + 0.5f * i, 5, gerenciador);
        }
        GameObject menuFinal = Obj("MenuFinal", 0, 0, gerenciador, false);
        GameObject fim = Obj("FimDeFase", 6, 1, active: false);
        Circle(fim, 0.5f);
        Add<EndFase>(fim, "fase", 2, "MenuFinal", menuFinal);
        Add<GerenciarFase>(gerenciador, "pause", Obj("Pause", 0, 0, gerenciador, false), "gameOver", Obj("GameOver", 0, 0, gerenciador, false),
            "fase", fase, "player", player, "fimDeFase", fim, "proximaFase", proximaFase);

        GameObject keyMenu = Obj("KeyMenu", active: false);
        GameObject key = Obj("Key", -10, 2);
        key.tag = "Key";
        // The key is a trigger, so the engine sends it and the player OnTriggerEnter2D instead of
        // a collision message.
        Circle(key, 0.3f, true);
        Add<keyRotation>(key, "speedRotation", 90f, "keyMenu", keyMenu);

        GameObject door = Obj("Door", -6, 1);
        Circle(Obj("DoorCollider", 0, 0, door), 0.3f);
        Add<Door>(door, "player", player.transform, "avisos", Add<TextMeshProUGUI>(Obj("Avisos", active: false)), "speedRotate", 180f,
            "keyMenu", keyMenu, "cover", Obj("Cover", -4, 1));

        GameObject chest = Obj("Chest", -11, 1);
        // Setting unlock sends Curar to the chest 0.5 s later, which is 25 frames.
        Add<Animator>(chest).OnSet("unlock", 0.5f, "Curar");
        Add<Chest>(chest, "player", player.transform, "life", Obj("LifeEffect", 0, 0, chest, false));

        GameObject executive = Obj("Executive", -4, 4);
        executive.layer = 7;
        Circle(executive, 0.7f, true);
        Add<NavMeshAgent>(executive, "speed", 1.5f);
        Add<Animator>(executive).OnSet("damage", 0.3f, "EndDamageAnimation");
        Add<SpriteRenderer>(executive, "sortingOrder", 10);
        // Attack is a child of Executive, and the engine skips contacts between colliders under
        // one root. So this trigger never touches its own executive.
        GameObject attack = Obj("Attack", 0, 0, executive, false);
        attack.layer = 7;
        Circle(attack, 0.7f, true);
        Add<Attack>(attack, "executive", executive);
        Add<Executive>(executive, "alcanceVisao", 2.5f, "attack", attack, "speedRotation", 180f);

        // While inactive, the bullet neither moves nor takes part in contacts.
        GameObject bullet = Obj("Bullet", active: false);
        Add<Rigidbody2D>(bullet);
        Circle(bullet, 0.1f, true);
        Add<Bullet>(bullet);
        GameObject shooter = Obj("Shooter", 4, 4);
        shooter.layer = 7;
        Circle(shooter, 0.4f, true);
        Add<NavMeshAgent>(shooter, "speed", 1f);
        Add<SpriteRenderer>(shooter, "sortingOrder", 10);
        Add<Shooter>(shooter, "alcanceVisao", 4f, "alcanceAtaque", 2.5f, "layerPlayer", (LayerMask)(1 << 6), "gerenciadordeFase", gerenciador);
        Add<Shoot>(shooter, "armPosition", Obj("Arm", 0, 0, shooter).transform, "bulletP", bullet, "speedShoot", 4f);

        Circle(Obj("Wall", -4, 2.8f), 0.4f);

        // There are three car templates that differ only in name and sprite color.
        Add<SpawnCar>(Obj("SpawnCar", 48, -1), "carR", Car("CarR", Color.red), "carG", Car("CarG", new Color(0, 1, 0)), "carB", Car("CarB", new Color(0, 0, 1)));

        GameObject light = Obj("Traffic_Light", 0, 2);
        Add<SpriteRenderer>(light);
        GameObject blocker = Obj("Traffic_Collision", 0.5f, -0.96f);
        blocker.tag = "Car";
        Circle(blocker, 0.9f);
        Add<Light2D>(Obj("Light2DTL", 0, 2.2f));
        Add<Light2D>(Obj("Light2DTL1", -1, 0.4f));
        Add<Light2D>(Obj("Light2DTL2", 1, 0.4f));
        Add<Traffic_Light>(light);
        // The light calls Green, Orange and Red in turn, 2 s apart: Green on the first frame,
        // Orange at 2 s, Red at 4 s, and Green again at 6 s.
        Add<Animator>(light).Loop(2f, "Green", "Orange", "Red");
    }

    /// <summary>
    /// A car prefab: its body hurts the player, and its front trigger stops it behind another car.
    /// </summary>
    static GameObject Car(string name, Color color)
    {
        // The car is inactive, so this copy itself never moves or collides.
        GameObject car = Obj(name, active: false);
        car.tag = "Car";
        Circle(car, 0.4f);
        Add<Animator>(car);
        Add<SpriteRenderer>(car, "color", color, "sortingOrder", 5);
        Add<CarMove>(car, "speed", 4f);
        Add<CarDamage>(car);
        Add<CarAnim>(car);
        // The front trigger sits 0.6 units toward -x. As a child of the car it never registers
        // contact with its own car body.
        GameObject front = Obj("Front", -0.6f, 0, car);
        Circle(front, 0.25f, true);
        Add<CarFrontColiider>(front);
        return car;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        // The parent is set before localPosition, so x and y are relative to the parent. For
        // example, Arm at (0, 0) under Shooter sits at (4, 4).
        GameObject o = new GameObject(name) { activeSelf = active };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static TMP_InputField Field(string name, GameObject panel)
    {
        return Add<TMP_InputField>(Obj(name, 0, 0, panel));
    }

    static void Circle(GameObject o, float radius, bool trigger = false)
    {
        Add<Collider2D>(o, "radius", radius, "isTrigger", trigger);
    }

    /// <summary>
    /// Adds the component and sets the named fields, public or private, to the values that follow.
    /// </summary>
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        // The arguments are read in name and value pairs. An odd count makes fields[i + 1] throw
        // IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // GetField finds public or private fields declared on T, but not private fields of
            // base classes. A misspelt name gives null and throws here. SetValue does no numeric
            // conversion, so each value must already have the field's type, such as 5f for a
            // float.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        }
        return c;
    }
}
