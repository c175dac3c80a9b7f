/*
 * Plays the game end to end through the same typed commands the console start accepts, then checks
 * scene names, positions and the sprites Program.Shown reports. xUnit builds a new GameTests for
 * each test, so the constructor clears input, restores a time scale of 1 and reloads the main menu
 * before every test. Time.time is never reset and keeps counting across tests, so checks rest on
 * waits and differences, not on absolute times. Lookups go through GameObject.Find, which sees
 * only active objects, so a hidden pause menu reads as null. Stand skips walking by setting player
 * 1's hand and position directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Each test plays the scenes that the start registers, with the start's own typed commands.</summary>
public class GameTests
{
    public GameTests()
    {
        Input.ResetInputAxes();
        Time.timeScale = 1f;
        Program.Start();
    }

    /// <summary>
    /// Each line goes through Program.Command, so a test runs the same frames a console user would.
    /// </summary>
    private static void Run(params string[] lines) { foreach (string line in lines) Program.Command(line); }
    /// <summary>
    /// Only objects active in the hierarchy are found: an inactive pause menu gives null, which the
    /// pause tests rely on.
    /// </summary>
    private static GameObject Find(string name) => GameObject.Find(name);
    private static string Shown(string name) => Program.Shown(Find(name));
    private static string Scene() => SceneManager.GetActiveScene().name;
    private static Inventary Hand(int player) => Find("Player" + player).GetComponentInChildren<Inventary>();
    /// <summary>
    /// Entry i is the request slot of Consumer i, so Requests()[i] pairs with consumer index i.
    /// </summary>
    private static Inventary[] Requests() => Enumerable.Range(0, 3).Select(i => Find("Consumer" + i).GetComponentInChildren<Inventary>()).ToArray();

    /// <summary>Puts player 1 two units below a station, within its reach and no other's, holding the given item.</summary>
    private static void Stand(string station, int item)
    {
        Hand(1).TakeItem();
        Hand(1).DropItem(item);
        // Stations sit 3 units apart, so standing 2 units below one leaves its neighbours sqrt(9 +
        // 4), about 3.6 units away.
        Find("Player1").transform.position = Find(station).transform.position - new Vector3(0, 2, 0);
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        Run("click Play");
        Assert.Equal("Game", Scene());
        Assert.NotNull(Find("Player2"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Run("click Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void EachPlayerMovesWithItsOwnAxesAtItsSpeed()
    {
        Run("click Play", "axis Horizontal2 -1", "axis Vertical2 1", "wait 1");
        // Axes of 1 move a player 5 units per second: 50 frames take player 2 from (3, 0) to (-2,
        // 5), while player 1, which reads Horizontal1 and Vertical1, stays put.
        Assert.Equal(-2f, Find("Player2").transform.position.x, 2);
        Assert.Equal(5f, Find("Player2").transform.position.y, 2);
        Assert.Equal(new Vector3(-3, 0, 0), Find("Player1").transform.position);
    }

    [Fact]
    public void CameraFollowsPlayerOneWithItsOffset()
    {
        // The camera starts at (-3, 0, -10) over player 1, and after 25 frames of movement it
        // still holds the same offset.
        Run("click Play", "axis Horizontal1 1", "axis Vertical1 -1", "wait 0.5");
        Vector3 player = Find("Player1").transform.position;
        Assert.Equal(player + new Vector3(0, 0, -10), Find("Camera").transform.position);
    }

    [Fact]
    public void SubmitAtASpawnerProducesAnItemThenTakesIt()
    {
        // 0.8 units up leaves player 1 at 2.2 units from the spawner: within interaction_radios.
        Run("click Play", "axis Vertical1 1", "wait 0.16", "axis Vertical1 0", "press Submit1", "wait 1.9");
        // The spawner's time is 2, so 1.9 s after the press SlideUp still plays, and by 2.1 s only
        // the item shows.
        Assert.Equal("SlideUp:item0", Shown("Spawner0"));
        Run("wait 0.2");
        Assert.Equal("item0", Shown("Spawner0"));
        Assert.Equal("", Shown("Player1"));
        Run("press Submit1");
        Assert.Equal("item0", Shown("Player1"));
        Assert.Equal("", Shown("Spawner0"));
    }

    [Fact]
    public void SpawnerIgnoresSubmitOutOfReachWithAFullHandOrWhileProducing()
    {
        // Player 1 starts 3 units below Spawner0, which is out of reach, while the 2.2 units in
        // the test above are in reach.
        Run("click Play", "press Submit1");
        Assert.Equal("", Shown("Spawner0") + Shown("Player1"));
        Stand("Spawner0", 1);
        Run("press Submit1");
        Assert.Equal("item1", Shown("Player1"));
        Assert.Equal("", Shown("Spawner0"));
        Hand(1).TakeItem();
        // The press 1 s in falls inside the 2 s production and is ignored, and the press at 2.1 s
        // takes item0 into the empty hand.
        Run("press Submit1", "wait 1", "press Submit1", "wait 1.1", "press Submit1", "wait 1");
        Assert.Equal("item0", Shown("Player1"));
        Assert.Equal("", Shown("Spawner0"));
    }

    [Fact]
    public void DeliveringTheRequestedItemClearsTheRequestAfterItsTime()
    {
        // The Game scene is built at the end of the click's frame, so this one frame runs its
        // scripts' Start methods before the test calls RequireItem.
        Run("click Play", "wait 0.02");
        Find("Consumer0").GetComponent<ItemConsumer>().RequireItem(1);
        Stand("Consumer0", 1);
        Run("press Submit1", "wait 1.4");
        Assert.Equal("FadeOut:item1 item1", Shown("Consumer0"));
        Assert.Equal("", Shown("Player1"));
        // 1.4 s and 1.6 s lie on either side of 1.5, the entry of times at index 1, which is the
        // delivered item's index.
        Run("wait 0.2");
        Assert.Equal("", Shown("Consumer0"));
    }

    [Fact]
    public void WrongItemIsUsedUpAndTheRequestStaysAnUnrequestedOneStaysInHand()
    {
        Run("click Play", "wait 0.02");
        Find("Consumer0").GetComponent<ItemConsumer>().RequireItem(2);
        Stand("Consumer0", 1);
        Run("press Submit1");
        Assert.Equal("Destroy:item1 item2", Shown("Consumer0"));
        Assert.Equal("", Shown("Player1"));
        // After 1.6 s the Destroy animation has ended, and the request for item2 still shows.
        Run("wait 1.6");
        Assert.Equal("item2", Shown("Consumer0"));
        Stand("Consumer1", 0);
        Run("press Submit1");
        Assert.Equal("", Shown("Consumer1"));
        Assert.Equal("item0", Shown("Player1"));
    }

    [Fact]
    public void DemandsAskFreeConsumersForAnItemNotTheirOwnIndex()
    {
        // The first demand comes between 4.9 s and 5.1 s into the game, and 30 s later every
        // consumer holds one.
        Run("click Play", "wait 4.9");
        Assert.DoesNotContain(Requests(), r => r.HasItem());
        Run("wait 0.2");
        Assert.Single(Requests(), r => r.HasItem());
        Run("wait 30");
        for (int i = 0; i < 3; i++)
        {
            Assert.NotEqual(i, Requests()[i].GetItem());
            Assert.Equal("item" + Requests()[i].GetItem(), Shown("Consumer" + i));
        }
    }

    [Fact]
    public void UnmetDemandEndsTheGameAndResumeLeadsToTheMainMenu()
    {
        // No pause menu shows at 44.9 s. After 45.1 s, Escape finds the game stopped with a time
        // scale of 0, and Resume then leads to the main menu, not back to play.
        Run("click Play", "wait 44.9");
        Assert.Null(Find("PauseMenu"));
        Run("wait 0.2", "press Escape", "wait 1");
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        Run("click Resume");
        Assert.Equal("MainMenu", Scene());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapePausesTimeAndMovementUntilEscapeOrResume()
    {
        Run("click Play", "press Escape", "axis Horizontal1 1");
        float time = Time.time;
        Run("wait 1");
        Assert.NotNull(Find("PauseMenu"));
        // With the time scale at 0, the 50 frames of wait 1 add nothing to Time.time and move no
        // one.
        Assert.Equal(time, Time.time);
        Assert.Equal(-3f, Find("Player1").transform.position.x);
        Run("press Escape", "wait 0.2");
        Assert.Null(Find("PauseMenu"));
        // Ten unpaused frames at 5 units per second move player 1 about 1 unit, from -3 to -2.
        Assert.Equal(-2f, Find("Player1").transform.position.x, 1);
        Run("press Escape", "click Resume");
        float x = Find("Player1").transform.position.x;
        Run("wait 0.2");
        Assert.Null(Find("PauseMenu"));
        Assert.Equal(x + 1, Find("Player1").transform.position.x, 2);
    }

    [Fact]
    public void MainMenuButtonReturnsToTheMainMenuWithTimeRunning()
    {
        // The Escape press leaves the time scale at 0, so the MainMenu button must bring it back
        // to 1.
        Run("click Play", "press Escape", "click MainMenu");
        Assert.Equal("MainMenu", Scene());
        Assert.Equal(1f, Time.timeScale);
    }
}
