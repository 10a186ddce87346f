using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static and shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that example/Scene.cs builds, in a persistent-data folder of the test's own, as a
/// player would: pointer, button calls, waits. Standard output (the game's log) goes to log.
/// </summary>
public abstract class Play : IDisposable
{
    protected static readonly Vector2 kapi = new Vector2(9, -2.5f);
    readonly string folder = Directory.CreateTempSubdirectory("cafe").FullName;
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Application.persistentDataPath = folder;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    protected static GameManager Gm => GameManager.Instance;
    protected static Popup Popup => Spawner.Instance.popup.GetComponent<Popup>();
    protected static Masa Masa(int i) => SaveManager.Instance.masas[i];
    protected static MasaBalon Balon(int i) => MasaBalonManager.Instance.balonlar[i];

    /// <summary>
    /// A launch of the game: the scene loaded, Random seeded, the first frame run.
    /// </summary>
    protected static void Launch(int seed = 7)
    {
        Scene.Build();
        UnityEngine.Random.InitState(seed);
        Player.Frame();
    }

    /// <summary>
    /// A first launch up to a running game: the intro, Start, the tutorial tapped through.
    /// </summary>
    protected static void StartPlaying(int seed = 7)
    {
        Launch(seed);
        Player.Run(3.1f);
        Gm.StartGame();
        for (int i = 0; i < 10 && Gm.tutorialObject.activeSelf; i++)
        {
            Gm.tutorialObject.GetComponent<Tutorial>().OnClickTutorialScreen();
            Player.Frame();
        }
    }

    protected static void Tap(Vector2 at)
    {
        Player.PointerDown(at);
        Player.Frame();
        Player.PointerUp();
        Player.Frame();
    }

    /// <summary>
    /// Press, drag over two frames to each point in turn, release, and one frame for the drop to land.
    /// </summary>
    protected static void Drag(GameObject what, params Vector2[] path)
    {
        Player.PointerDown(what.transform.position);
        Player.Frame();
        foreach (var to in path)
        {
            Player.PointerMove(to);
            Player.Frame();
            Player.Frame();
        }
        Player.PointerUp();
        Player.Frame();
        Player.Frame();
    }

    /// <summary>
    /// Taps the table, which opens its popup page, and presses that page's buy button.
    /// </summary>
    protected static void Buy(int masa, int page)
    {
        Tap(Masa(masa).transform.position);
        Popup.OnClickBought(page);
        Popup.gameObject.SetActive(false);
        Player.Frame();
    }

    /// <summary>
    /// A first launch up to a running game with Masa0 bought and upgraded to a mid PC: the state in
    /// which thieves and the grandmother may come.
    /// </summary>
    protected static void StartWithAMidPc()
    {
        StartPlaying();
        Buy(0, 0);
        Buy(0, 1);
    }

    /// <summary>
    /// A first launch up to a running game, table Masa0 bought and the first guest seated there.
    /// </summary>
    protected static GameObject Seated()
    {
        StartPlaying();
        Buy(0, 0);
        var guest = Arrival();
        Drag(guest, Masa(0).transform.position);
        return guest;
    }

    /// <summary>
    /// Runs until trouble shows at Masa0's desk, and gives its icon.
    /// </summary>
    protected static GameObject Trouble()
    {
        for (int i = 0; i < 1000 && Masa(0).pcState < 2; i++)
        {
            Player.Frame();
        }
        return Masa(0).transform.GetChild(Masa(0).pcState + 1).gameObject;
    }

    /// <summary>
    /// Runs until Masa0's use time is up, tapping each trouble as it shows; gives how many showed.
    /// </summary>
    protected static int PlayOut()
    {
        int events = 0;
        for (int i = 0; i < 2000 && !Masa(0).transform.GetChild(5).gameObject.activeSelf; i++)
        {
            if (Masa(0).pcState > 1)
            {
                events++;
                Tap(Masa(0).transform.GetChild(Masa(0).pcState + 1).position);
            }
            Player.Frame();
        }
        return events;
    }

    /// <summary>
    /// The guest (or thief, or grandmother) waiting at the spawn point, once one comes.
    /// </summary>
    protected static GameObject Arrival()
    {
        var customers = ObjectPooler.Instance.pools[0].parentT;
        var spawn = Spawner.Instance.spawnPoint.position;
        for (int i = 0; i < 2000; i++)
        {
            var guest = Enumerable.Range(0, customers.childCount).Select(customers.GetChild).Select(t => t.gameObject)
                .FirstOrDefault(go => go.activeSelf && go.transform.position.x == spawn.x && go.transform.position.y == spawn.y);
            if (guest != null)
            {
                return guest;
            }
            Player.Frame();
        }
        return null;
    }

    /// <summary>
    /// Sends each guest that comes out through the door until one with a T comes.
    /// </summary>
    protected static GameObject Next<T>() => Next(guest => guest.GetComponent<T>() != null);

    /// <summary>
    /// Sends each guest that comes out through the door until a wanted one comes.
    /// </summary>
    protected static GameObject Next(Func<GameObject, bool> wanted)
    {
        var guest = Arrival();
        for (int i = 0; i < 60 && !wanted(guest); i++)
        {
            Drag(guest, kapi);
            Player.Run(1);
            guest = Arrival();
        }
        return guest;
    }
}
