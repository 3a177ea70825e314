/*
 * Plays the Fase1 scene through the Jogo helper and checks the game only by its effects: positions
 * and angles, what the host prints, animator flags, PlayerPrefs and which named objects are
 * active. Each test first restarts the scene with Jogo.Start and then drives it with Jogo.Walk and
 * Jogo.Do commands such as axis, run, press, click and show. Results depend on frame counts,
 * because Walk holds an axis for a number of frames and then releases it. Tests run one at a time,
 * since the assembly turns off test parallelization, so they never share the running host.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Throws if no active object has that name, so absence is checked with Jogo.Find and
    /// Assert.Null instead.
    /// </summary>
    static Vector3 At(string name) => Jogo.Find(name).transform.position;

    [Fact]
    public void AxesMoveAndTurnThePlayer()
    {
        Jogo.Start("Fase1");
        // Twelve frames to the right move the player from its start at x=-10 to -8.8, which is 0.1
        // a frame.
        string log = Jogo.Walk("Horizontal", 1, 12);
        Assert.Equal(-8.8f, At("Player").x, 3);
        Assert.Contains("z=180", Jogo.Do("show Player"));
        Assert.True(Jogo.Find("Player").GetComponent<Animator>().GetBool("walking"));
        Assert.Contains("som: SomPasso", log);
        // One frame down and one idle frame leave the player turned to z=90 with walking cleared
        // once no axis is held.
        Jogo.Walk("Vertical", -1, 1);
        Assert.Contains("z=90", Jogo.Do("run 1\nshow Player"));
        Assert.False(Jogo.Find("Player").GetComponent<Animator>().GetBool("walking"));
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Jogo.Start("Fase1");
        Jogo.Walk("Vertical", 1, 5);
        Vector3 camera = Jogo.Find("Main Camera").transform.position;
        // The camera copies the player's x and y and keeps a fixed z of -9.
        Assert.Equal((At("Player").x, At("Player").y, -9f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void Fire1HitsTheExecutiveOnlyOnTheFacedSide()
    {
        Jogo.Start("Fase1");
        // This is the same walk that places the player beside the executive at (-4, 4) in the wall
        // test below.
        Jogo.Walk("Horizontal", 1, 60);
        Jogo.Walk("Vertical", 1, 19);
        string log = Jogo.Do("press Fire1\nrun 1");
        Assert.Contains("som: SomAtaque", log);
        Assert.Contains("80", log);
        Assert.True(Jogo.Find("Player").GetComponent<Animator>().GetBool("attack"));
        Jogo.Do("run 15");
        // After 15 frames the attack flag is off again, but a press at this point still plays no
        // attack sound, so attacks are spaced out; later presses wait about 60 frames.
        Assert.False(Jogo.Find("Player").GetComponent<Animator>().GetBool("attack"));
        Assert.DoesNotContain("som: SomAtaque", Jogo.Do("press Fire1\nrun 1"));
        Jogo.Do("run 45");
        Jogo.Walk("Vertical", -1, 1);
        // Facing down, a press must not bring the executive from 80 to 60.
        Assert.DoesNotContain("60", Jogo.Do("press Fire1\nrun 1"));
    }

    [Fact]
    public void AHitTintsHidesAnIconAndSounds()
    {
        Jogo.Start("Fase1");
        // Thirty frames up and 36 right put the player within the executive's reach.
        Jogo.Walk("Vertical", 1, 30);
        Jogo.Walk("Horizontal", 1, 36);
        string log = Jogo.Do("run 50");
        // One hit takes health from 10 to 9, removes the icon Life (10) and tints the player red,
        // and 25 frames later the tint is back to white.
        Assert.Contains("Vida: 9", log);
        Assert.Contains("som: SomDano", log);
        Assert.Contains("color=#FF0000", Jogo.Do("show Player"));
        Assert.Null(Jogo.Find("Life (10)"));
        Assert.NotNull(Jogo.Find("Life (9)"));
        Assert.Contains("color=#FFFFFF", Jogo.Do("run 25\nshow Player"));
    }

    [Fact]
    public void EscapePausesAndTheMenuButtonsLeaveIt()
    {
        Jogo.Start("Fase1");
        Jogo.Do("press Escape\nrun 1");
        Assert.NotNull(Jogo.Find("Pause"));
        // With timeScale at 0, five frames of walking leave the player at x=-10.
        Assert.Equal(0, Time.timeScale);
        Jogo.Walk("Horizontal", 1, 5);
        Assert.Equal(-10, At("Player").x);
        Jogo.Do("press Escape\nrun 1");
        Assert.Null(Jogo.Find("Pause"));
        // VoltaJogo leaves the pause and sets timeScale back to 1.
        Jogo.Do("press Escape\nrun 1\nclick GerenciadorFase VoltaJogo");
        Assert.Equal(1, Time.timeScale);
        Jogo.Walk("Horizontal", 1, 5);
        // ReinicarFase reloads the scene, so the five frames just walked are undone and the player
        // is back at -10; five more frames then give -9.5.
        Assert.Contains("Player x=-10.00", Jogo.Do("press Escape\nrun 1\nclick GerenciadorFase ReinicarFase\nrun 1\nshow Player"));
        Jogo.Walk("Horizontal", 1, 5);
        Assert.Equal(-9.5f, At("Player").x, 3);
        // Menu leads to the scene with BtnLogin and resets timeScale to 1, even though it was
        // clicked while paused.
        Assert.Contains("BtnLogin", Jogo.Do("press Escape\nrun 1\nclick GerenciadorFase Menu\nrun 1\nshow Btn"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ExecutiveChasesInSightPunchesAndWaits()
    {
        Jogo.Start("Fase1");
        Jogo.Walk("Vertical", 1, 30);
        Jogo.Walk("Horizontal", 1, 36);
        // Ten frames after the player comes into sight, the executive has left its home x of -4
        // and moved past -4.2.
        Jogo.Do("run 10");
        Assert.True(At("Executive").x < -4.2f);
        // The punch lands within 40 frames and leaves an Attack object, with the executive turned
        // between 0 and 90 degrees; no health change shows in the next 100 frames and the second
        // hit comes in the 50 after, so the pause between punches is 100 to 150 frames.
        Assert.Contains("Vida: 9", Jogo.Do("run 40"));
        Assert.NotNull(Jogo.Find("Attack"));
        float angle = Jogo.Find("Executive").transform.eulerAngles.z;
        Assert.True(angle > 0 && angle < 90);
        Assert.DoesNotContain("Vida", Jogo.Do("run 100"));
        Assert.Contains("Vida: 8", Jogo.Do("run 50"));
    }

    [Fact]
    public void ExecutiveBehindTheWallStaysHomeAndDiesAt0Hp()
    {
        Jogo.Start("Fase1");
        Jogo.Walk("Horizontal", 1, 60);
        Jogo.Walk("Vertical", 1, 19);
        Jogo.Do("run 30");
        // Out of sight behind the wall, the executive is still exactly at (-4, 4) after 30 frames.
        Assert.Equal(new Vector3(-4, 4, 0), At("Executive"));
        Assert.Contains("80", Jogo.Do("press Fire1\nrun 1"));
        Assert.True(Jogo.Find("Executive").GetComponent<Animator>().GetBool("damage"));
        Jogo.Do("run 15");
        Assert.False(Jogo.Find("Executive").GetComponent<Animator>().GetBool("damage"));
        // With the first hit at frame 0, the second comes 60 frames later and then one every 60
        // frames, five hits in all, after which no active Executive is left.
        Jogo.Do("run 45\npress Fire1\nrun 60\npress Fire1\nrun 60\npress Fire1\nrun 60\npress Fire1\nrun 60");
        Assert.Null(Jogo.Find("Executive"));
    }

    [Fact]
    public void ShooterAimsShootsAndItsDeathShowsTheEnd()
    {
        Jogo.Start("Fase1");
        Jogo.Walk("Horizontal", 1, 140);
        // The shooter holds still while it fires: its position is the same after 100 frames, the
        // player drops to 9 and Bullet clones exist.
        Vector3 stopped = At("Shooter");
        string log = Jogo.Do("run 100");
        Assert.Equal(stopped, At("Shooter"));
        Assert.Contains("Vida: 9", log);
        Assert.Contains(Engine.Objects, o => o.name == "Bullet(Clone)");
        Jogo.Walk("Vertical", 1, 20);
        Assert.Null(Jogo.Find("FimDeFase"));
        // Five presses 60 frames apart remove the shooter, and only its death brings up FimDeFase.
        Assert.Contains("0", Jogo.Do("press Fire1\nrun 60\npress Fire1\nrun 60\npress Fire1\nrun 60\npress Fire1\nrun 60\npress Fire1\nrun 60"));
        Assert.Null(Jogo.Find("Shooter"));
        Assert.NotNull(Jogo.Find("FimDeFase"));
    }

    [Fact]
    public void CarsDriveQueueAtTheLightAndHitThePlayer()
    {
        Jogo.Start("Fase1");
        Jogo.Do("run 11");
        // At frame 11 there is exactly one car clone, on one of three lanes at y = -0.32, -0.96 or
        // -1.6.
        GameObject car = Engine.Objects.Single(o => o.CompareTag("Car") && o.name.EndsWith("(Clone)"));
        Assert.Contains(car.transform.position.y, new[] { -0.32f, -0.96f, -1.6f });
        Jogo.Do("run 840");
        // Clones between x=1 and 3 at frame 851 are queued: at least one still has a recorded x
        // after 10 more frames, and none does after 100 more.
        GameObject[] cars = Engine.Objects.Where(o => o.name.EndsWith("(Clone)") && o.transform.position.x > 1 && o.transform.position.x < 3).ToArray();
        float[] before = cars.Select(c => c.transform.position.x).ToArray();
        Jogo.Do("run 10");
        Assert.Contains(cars, c => before.Contains(c.transform.position.x));
        Jogo.Do("run 100");
        Assert.DoesNotContain(cars, c => before.Contains(c.transform.position.x));
        // No car clone is left past x=-12.
        Assert.DoesNotContain(Engine.Objects, o => o.name.EndsWith("(Clone)") && o.CompareTag("Car") && o.transform.position.x < -12);
        // Twenty frames down put the player on the lanes, and within 300 frames cars bring health
        // to 0, which removes the player and shows GameOver.
        Jogo.Walk("Vertical", -1, 20);
        string log = Jogo.Do("run 300");
        Assert.Contains("Vida: 0", log);
        Assert.Null(Jogo.Find("Player"));
        Assert.NotNull(Jogo.Find("GameOver"));
    }

    [Fact]
    public void TrafficLightCyclesAndSortsAgainstThePlayer()
    {
        Jogo.Start("Fase1");
        // At frame 1 the light is green (#8FFF58), there is no Traffic_Collision and Traffic_Light
        // draws at order 3.
        Assert.Contains("Light2DTL x=0.00 y=2.20 z=0 color=#8FFF58", Jogo.Do("run 1\nshow Light"));
        Assert.Null(Jogo.Find("Traffic_Collision"));
        Assert.Contains("order=3", Jogo.Do("show Traffic_Light"));
        // The light turns yellow after 100 frames and red after 200, while Light2DTL1 turns green
        // and Traffic_Collision appears.
        Assert.Contains("color=#FFCE63", Jogo.Do("run 100\nshow Light2DTL "));
        string red = Jogo.Do("run 100\nshow");
        Assert.Contains("Light2DTL x=0.00 y=2.20 z=0 color=#FF5145", red);
        Assert.Contains("Light2DTL1 x=-1.00 y=0.40 z=0 color=#8FFF58", red);
        Assert.Contains("Traffic_Collision", red);
        // Once the player is six frames further up, Traffic_Light's order changes from 3 to 11.
        Jogo.Walk("Vertical", 1, 6);
        Assert.Contains("order=11", Jogo.Do("run 1\nshow Traffic_Light"));
    }

    [Fact]
    public void TouchingTheKeyTakesIt()
    {
        Jogo.Start("Fase1");
        // The key is at x=-10 and y=2, straight above the player's start, so eight frames up reach
        // it.
        Assert.Contains("Key x=-10.00 y=2.00 z=1.8", Jogo.Do("run 1\nshow Key"));
        Jogo.Walk("Vertical", 1, 8);
        Assert.Null(Jogo.Find("Key"));
        Assert.NotNull(Jogo.Find("KeyMenu"));
        Assert.True(Jogo.Find("Player").GetComponent<PlayerController>().GetKey());
    }

    [Fact]
    public void DoorHintsOnceAndStaysLockedWithoutTheKey()
    {
        Jogo.Start("Fase1");
        // Forty frames right reach the door, and the first visit shows the hint and stores
        // AvisoInteracao as 1.
        Jogo.Walk("Horizontal", 1, 40);
        Assert.Contains("text=\"Interaja com portas usando E\"", Jogo.Do("show Avisos"));
        Assert.Equal(1, PlayerPrefs.GetInt("AvisoInteracao"));
        // Without the key, E shows the locked message, which is cleared within 50 frames, and the
        // door stays at 0 degrees.
        Assert.Contains("text=\"Essa porta está trancada.\"", Jogo.Do("press E\nrun 1\nshow Avisos"));
        Assert.Equal("", Jogo.Do("run 50\nshow Avisos"));
        Assert.Equal(0, Jogo.Find("Door").transform.eulerAngles.z);
        // Starting with AvisoInteracao=1 already stored means no hint appears at the door.
        Jogo.Start("Fase1", "AvisoInteracao=1");
        Jogo.Walk("Horizontal", 1, 40);
        Assert.Equal("", Jogo.Do("show Avisos"));
    }

    [Fact]
    public void DoorWithTheKeyTurnsOverFramesEvenAcrossAPause()
    {
        Jogo.Start("Fase1");
        // Eight frames up take the key, eight down return to the start row, and 40 right reach the
        // door.
        Jogo.Walk("Vertical", 1, 8);
        Jogo.Walk("Vertical", -1, 8);
        Jogo.Walk("Horizontal", 1, 40);
        Jogo.Do("press E\nrun 5");
        Assert.Null(Jogo.Find("Cover"));
        // eulerAngles wraps into [0, 360), so a reading between 270 and 360 is a turn of between 0
        // and -90 degrees after five frames.
        float angle = Jogo.Find("Door").transform.eulerAngles.z;
        Assert.True(angle > 270 && angle < 360);
        Jogo.Do("press Escape\nrun 10");
        // While paused, the door's angle does not change over 10 frames.
        Assert.Equal(angle, Jogo.Find("Door").transform.eulerAngles.z);
        Assert.NotNull(Jogo.Find("KeyMenu"));
        Jogo.Do("press Escape\nrun 30");
        // After the pause, the turn ends at 266.4, which is -93.6 degrees, to one decimal place;
        // the door's collider is removed and KeyMenu closes.
        Assert.Equal(266.4f, Jogo.Find("Door").transform.eulerAngles.z, 1);
        Assert.Null(Jogo.Find("DoorCollider").GetComponent<Collider2D>());
        Assert.Null(Jogo.Find("KeyMenu"));
    }

    [Fact]
    public void ChestHealsOnce()
    {
        Jogo.Start("Fase1");
        Jogo.Walk("Horizontal", -1, 10);
        // Ten frames left reach the chest, and E starts a LifeEffect that is still there 30 frames
        // later.
        Jogo.Do("press E\nrun 30");
        Assert.NotNull(Jogo.Find("LifeEffect"));
        // A second E 75 frames later changes nothing: health ends at 12, two above the start of
        // 10, with icons up to Life (12).
        Jogo.Do("run 75\npress E\nrun 110");
        Assert.Null(Jogo.Find("LifeEffect"));
        Assert.Equal(12, Jogo.Find("Player").GetComponent<PlayerController>().GetHP());
        Assert.NotNull(Jogo.Find("Life (12)"));
        Assert.Null(Jogo.Find("Life (13)"));
    }

    [Fact]
    public void LifeIconsStayInStepAfterAHeal()
    {
        Jogo.Start("Fase1");
        Jogo.Do("run 1");
        PlayerController player = Jogo.Find("Player").GetComponent<PlayerController>();
        // Two hits take health from 10 to 8, and the chest's +2 brings it back to 10, so Life (10)
        // is shown and Life (11) is not.
        player.ReceberDano(1);
        player.ReceberDano(1);
        Jogo.Walk("Horizontal", -1, 10);
        Jogo.Do("press E\nrun 110");
        Assert.NotNull(Jogo.Find("Life (10)"));
        Assert.Null(Jogo.Find("Life (11)"));
        // A hit after the heal then removes exactly the top icon, Life (10).
        player.ReceberDano(1);
        Assert.Null(Jogo.Find("Life (10)"));
        Assert.NotNull(Jogo.Find("Life (9)"));
    }

    [Fact]
    public void TheEndUnlocksFase2AndLeadsToIt()
    {
        Jogo.Start("Fase1");
        // After AtivarFim, 160 frames to the right bring up MenuFinal and store Fase2 as "true".
        Jogo.Do("click GerenciadorFase AtivarFim");
        Jogo.Walk("Horizontal", 1, 160);
        Assert.NotNull(Jogo.Find("MenuFinal"));
        Assert.Equal("true", PlayerPrefs.GetString("Fase2"));
        // ProximaFase loads a scene where the player starts at x=-10, and a second ProximaFase
        // leads from there to the scene with BtnLogin.
        Assert.Contains("Player x=-10.00", Jogo.Do("click GerenciadorFase ProximaFase\nrun 1\nshow Player"));
        Jogo.Do("click GerenciadorFase ProximaFase\nrun 1");
        Assert.NotNull(Jogo.Find("BtnLogin"));
    }
}
