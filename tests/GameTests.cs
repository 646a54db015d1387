/*
 * Each test rebuilds the game in the constructor, then drives it through Program.Command as typed
 * input would, with Run feeding commands in turn. Results are read back from the menu's texts and
 * panels, the player, the spawners and the printed sound names. Some tests call PlayerController,
 * GameplayManager or MenuManager methods directly, or set private fields by reflection, to reach a
 * state quickly. Every frame is 0.02 s, so expected positions and scores follow from frame counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's scene and time are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game run through the example's scenes, frames and buttons, with the rules it rests on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Both clip names and status lines land here.
    /// </summary>
    readonly StringWriter speaker = new StringWriter();

    public GameTests()
    {
        // What an earlier test left, the kept menu too, goes before the example starts anew.
        foreach (var behaviour in Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None))
        {
            // Only objects holding a script are found, which covers the kept menu and audio; the
            // platform box and inactive prefabs leave on the load in Program.Start.
            Object.Destroy(behaviour.gameObject);
        }
        // A zero-length frame removes the doomed objects; a paused test may have left time scale
        // at 0.
        Engine.Step(0f);
        Time.timeScale = 1f;
        // Redirected before Start so nothing the new game prints is lost.
        Console.SetOut(speaker);
        Program.Start();
    }

    static MenuManager Menu => Object.FindAnyObjectByType<MenuManager>();
    static PlayerController Player => Object.FindAnyObjectByType<PlayerController>();
    static GameplayManager Game => GameplayManager.Instance;
    static float X => Player.transform.position.x;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// The sort mode is ignored and order is creation order, so the obstacle spawner is index 0 and
    /// the power-up spawner 1.
    /// </summary>
    static ObstacleSpawner[] Spawners => Object.FindObjectsByType<ObstacleSpawner>(FindObjectsSortMode.InstanceID);
    /// <summary>
    /// Status lines begin with "scene", so dropping them leaves the played clip names.
    /// </summary>
    string[] Sounds => speaker.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("scene")).ToArray();

    static void Run(params string[] commands) => Array.ForEach(commands, Program.Command);

    /// <summary>A copy of the obstacle (spawner 0) or power-up (spawner 1) prefab.</summary>
    static GameObject Place(int spawner, float x, float y) =>
        Object.Instantiate(Spawners[spawner].obstacle_instance[0], new Vector3(x, y), Quaternion.identity);

    static FieldInfo Field(string name) => typeof(GameplayManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    [Fact]
    public void StartButtonsLoadTheirWorldAndKeepMenuAndAudio()
    {
        var kept = new Object[] { Menu, Object.FindAnyObjectByType<AudioManager>() };
        Assert.Equal(new[] { 2, 3, 4 }, new[] { "StartSpaceGame", "StartSkyGame", "StartMarsGame" }.Select(c => { Run(c); return Scene; }));
        Assert.Equal(kept, new Object[] { Menu, Object.FindAnyObjectByType<AudioManager>() });
    }

    /// <summary>
    /// "background" must print once across two loads, and the seven PlaySFX calls from -1 to 5 must
    /// together print each SoundType name once, in enum order.
    /// </summary>
    [Fact]
    public void MusicPlaysOnceAcrossLoadsAndEffectsOnlyForASoundType()
    {
        Run("StartSpaceGame", "LoadNextScene");
        for (int type = -1; type <= 5; type++)
        {
            Object.FindAnyObjectByType<AudioManager>().PlaySFX(type);
        }
        Assert.Equal(Enum.GetNames(typeof(SoundType)).Prepend("background"), Sounds);
    }

    [Fact]
    public void SteeringMovesAtMoveSpeedWithinTheScreen()
    {
        Run("StartSpaceGame");
        // Fifty frames at 5 units a second take x from 0 to 5.
        Player.OnMoveTouchInput(1);
        Run("wait 1");
        Assert.Equal(5f, X, 0.01f);
        Assert.True(Player.GetComponent<Animator>().GetBool("isGoingRight"));
        Assert.Contains("move", Sounds);
        // After input 7 the player still moves right, 1 unit in 0.2 s.
        Player.OnMoveTouchInput(7);
        Run("wait 0.2");
        Assert.Equal(6f, X, 0.01f);
        // Four seconds would cover 20 units, but x stops exactly at -7.25.
        Player.OnMoveTouchInput(2);
        Run("wait 4");
        Assert.Equal(-7.25f, X);
    }

    [Fact]
    public void SpawnersStreamObjectsThatRiseWithTheBackdrop()
    {
        Run("StartSkyGame", "wait 2.5");
        Assert.NotEmpty(Object.FindObjectsByType<PowerUpMove>(FindObjectsSortMode.None));
        var obstacle = Object.FindAnyObjectByType<ObstacleMove>().transform;
        var backdrop = Object.FindAnyObjectByType<RepeatingBG>().transform;
        var (obstacleY, backdropY) = (obstacle.position.y, backdrop.position.y);
        Run("wait 1");
        // At speed 1 an obstacle rises 1 unit a second, the backdrop 0.35.
        Assert.Equal(obstacleY + 1f, obstacle.position.y, 0.01f);
        Assert.Equal(backdropY + 0.35f, backdrop.position.y, 0.01f);
        // Set near 18.79, the backdrop wraps to about -10 within five frames.
        backdrop.position = new Vector3(0f, 18.79f);
        Run("wait 0.1");
        Assert.Equal(-10f, backdrop.position.y, 0.05f);
    }

    [Fact]
    public void ADodgedObstacleScores20AndAPowerUpNothing()
    {
        Run("StartSpaceGame");
        // Both start at y 4.9, reach 5 within 0.2 s and touch the remover; the dodged obstacle
        // adds 20, the power-up nothing, and both are destroyed, so each converts to false.
        var obstacle = Place(0, 0f, 4.9f);
        var powerUp = Place(1, 3f, 4.9f);
        Run("wait 0.2");
        Assert.Equal("20", Menu.scoreText.text);
        Assert.False(obstacle || powerUp);
    }

    [Fact]
    public void HitsCostShieldUntilDeathAndStillAfter()
    {
        Run("StartSpaceGame");
        // At y -1.1 the obstacle's box is 0.1 short of the player's; it rises into it and takes 10
        // of the 100 shield.
        Place(0, 0f, -1.1f);
        Run("wait 0.2");
        Assert.Equal("90", Menu.shelidHP.text);
        Assert.Contains("obstacleCollide", Sounds);

        var player = Player;
        // With shield 10 the next hit is fatal: speed 0, body Dynamic, end panel shown with 40,
        // game panel hidden.
        player.shield_strenght = 10f;
        Game.IncreaseScore(40f);
        Place(0, 0f, -1.1f);
        Run("wait 0.2");
        Assert.Equal((0f, RigidbodyType2D.Dynamic, "40"), (Game.GetGameSpeed(), player.GetComponent<Rigidbody2D>().bodyType, Menu.endscoreText.text));
        Assert.True(player.GetComponent<Animator>().GetBool("die") && Menu.endPanel.activeSelf && !Menu.gamePanel.activeSelf);
        // Damage after death still lowers the shield, to -10.
        player.TakeDamage(10f);
        Assert.Equal(-10f, player.shield_strenght);
    }

    [Fact]
    public void APowerUpGivesShieldPastAHundred()
    {
        Run("StartMarsGame");
        Place(1, 0f, -1.1f);
        Run("wait 0.2");
        Assert.Equal("110", Menu.shelidHP.text);
        Assert.Contains("powerUpCollide", Sounds);
    }

    [Fact]
    public void EveryFifteenSecondsSpeedAndSpawnRateGrow()
    {
        // At 14.9 s speed is still 1; past 15 s it becomes 1.15 and the obstacle interval 0.5 ×
        // 0.85 = 0.425.
        Run("StartSpaceGame", "wait 14.9");
        Assert.Equal(1f, Game.GetGameSpeed());
        Run("wait 0.2");
        Assert.Equal(1.15f, Game.GetGameSpeed(), 0.001f);
        Assert.Equal(0.425f, Spawners[0].spawn_duration, 0.001f);
    }

    [Fact]
    public void AtTheEndSpawningStopsAndThePlayerLandsAndWins()
    {
        Run("StartSpaceGame");
        // With a 3.5 s round, spawning is still on at 0.4 s but has stopped by 0.6 s; by 3.6 s the
        // player lands, and a second later the win panel shows 60.
        Field("maximum_time").SetValue(Game, 3.5f);
        Game.IncreaseScore(60f);
        Run("wait 0.4");
        Assert.True(Spawners[0].isSpawning);
        Run("wait 0.2");
        Assert.All(Spawners, s => Assert.False(s.isSpawning));
        Run("wait 3");
        Assert.Equal(0f, Game.GetGameSpeed());
        Assert.True(((GameObject)Field("platform").GetValue(Game)).activeSelf && Player.GetComponent<Animator>().GetBool("land"));
        Run("wait 1");
        Assert.Contains("landing", Sounds);
        Assert.True(Menu.winPanel.activeSelf);
        Assert.Equal("60", Menu.winscoreText.text);
    }

    [Fact]
    public void PauseStopsEverythingUntilResume()
    {
        // "right" and "Pause" each step one frame; during the pause nothing moves, and the one
        // frame after ResumeGame moves the still-pressed player 5 × 0.02 = 0.1.
        Run("StartSpaceGame", "wait 1", "right", "Pause");
        var obstacle = Object.FindAnyObjectByType<ObstacleMove>().transform;
        var (x, y) = (X, obstacle.position.y);
        Run("wait 5");
        Assert.Equal(x, X);
        Assert.Equal(y, obstacle.position.y);
        Run("ResumeGame");
        Assert.Equal(x + 0.1f, X, 0.001f);
    }

    [Fact]
    public void AfterARoundNextWorldBackAndReplay()
    {
        Run("StartMarsGame");
        // From world 4 the next scene is 2; Back from a pause returns to scene 1 with time scale
        // 1.
        Menu.SetWinMenu();
        Run("LoadNextScene");
        Assert.Equal(2, Scene);
        Assert.True(Menu.gamePanel.activeSelf && !Menu.winPanel.activeSelf);
        Run("Pause", "Back");
        Assert.Equal((1, 1f), (Scene, Time.timeScale));

        Run("StartSkyGame");
        // Replay reloads world 3 with shield 100, score 0, time scale 1 and only the game panel
        // active.
        Player.TakeDamage(30f);
        Game.IncreaseScore(20f);
        Menu.SetEndMenu();
        Run("Pause", "Replay");
        Assert.Equal((3, "100", "0", 1f, true, false), (Scene, Menu.shelidHP.text, Menu.scoreText.text, Time.timeScale, Menu.gamePanel.activeSelf, Menu.endPanel.activeSelf));
    }

    [Fact]
    public void TouchButtonsSteerWhilePressed()
    {
        // The "left" command's own frame plus the wait's 50 make 51 frames, 51 × 0.1 = 5.1 left;
        // after release x holds and isGoingLeft is cleared.
        Run("StartSpaceGame", "left", "wait 1");
        Assert.Equal(-5.1f, X, 0.01f);
        Run("release", "wait 1");
        Assert.Equal(-5.1f, X, 0.01f);
        Assert.False(Player.GetComponent<Animator>().GetBool("isGoingLeft"));
    }
}
