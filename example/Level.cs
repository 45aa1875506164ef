// The one level of the example, built in code: what a Unity scene and its inspector would hold.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each new Level replaces whatever the static scene held; its public fields give the host and the
/// tests direct handles to the wired objects.
/// </summary>
public class Level
{
    #region Variables

    public GameObject player;
    public PlayerMovement playerMovement;
    public GameObject mainCamera;
    public TimerScript timerScript;
    public MenuManager menuManager;
    public MenuLoader menuLoader;
    public GameObject candy;
    public GameObject glow;
    public PlatformEffector2D platform;
    public GameObject table;
    public GameObject[] doors;
    public GameObject[] hints;
    public GameObject[] markers;

    // Panels, hints, glow and texts, for the status line.
    readonly List<GameObject> signs = new List<GameObject>();

    #endregion

    #region Build

    public Level()
    {
        // Runs first so that objects, started behaviours, physics contacts and held keys from an
        // earlier Level are dropped before anything here joins the scene.
        Engine.Reset();
        // The ground, 44 by 1 around (12, -0.5), spans x -10 to 34 with its top at y 0, so the
        // 2-tall player lands with its centre at -0.5 + (1 + 2) / 2 = 1.
        Box("Ground", 12f, -0.5f, 44f, 1f, false).tag = "Ground";

        player = Make("Player", 0f, 1f);
        player.AddComponent<CapsuleCollider2D>().size = new Vector2(1f, 2f);
        player.tag = "Player";
        player.AddComponent<Animator>();
        // Physics2D.Step finds bodies through the colliders of active objects, so this body falls
        // and lands only because the capsule collider sits on the same object.
        player.AddComponent<Rigidbody2D>();
        playerMovement = player.AddComponent<PlayerMovement>();
        playerMovement.speedX = 5f;
        playerMovement.jumpSpeedY = 40f;
        playerMovement.jump = Sound("Jump Sound");
        playerMovement.walk = Sound("Walk Sound");
        playerMovement.win = Sound("Win Sound");
        playerMovement.WinPanel = Sign("Win Panel", true);

        mainCamera = Make("Main Camera", 0f, 1f);
        mainCamera.transform.position.z = -10f;
        CameraController follow = mainCamera.AddComponent<CameraController>();
        follow.smoothTimeX = 0.3f;
        follow.smoothTimeY = 0.3f;

        candy = Box("Candy", -4f, 0.5f, 1f, 1f, true);

        // No collider is added, so nothing lands on this object; only its effector and behaviour
        // matter.
        platform = Make("Platform", 2f, 3f).AddComponent<PlatformEffector2D>();
        platform.gameObject.AddComponent<VerticalPlatforms>();

        GameObject vase = Box("Vase", 3f, 0.5f, 2f, 2f, true);
        vase.tag = "Vaze";
        glow = Sign("Vase Glow", true);
        vase.AddComponent<ObjectFocus>().effect = glow;

        // Doors stand at x 6 and 20; the loop links doors[0] to doors[1] when i is 0 and back when
        // i is 1, each with the hint of its own index.
        doors = new[] { Box("Door", 6f, 1f, 1f, 2f, true), Box("Door", 20f, 1f, 1f, 2f, true) };
        hints = new[] { Sign("Door Hint 1", true), Sign("Door Hint 2", true) };
        for (int i = 0; i < 2; i++)
        {
            DoorManager door = doors[i].AddComponent<DoorManager>();
            door.nextDoor = doors[1 - i];
            door.starts = hints[i];
        }

        table = Box("Table", 23f, 0.5f, 2f, 1f, true);
        markers = new[] { Make("Spawn 1", 26f, 0.5f), Make("Spawn 2", 28f, 0.5f), Make("Spawn 3", 30f, 0.5f) };
        ItemPosGenerator generator = table.AddComponent<ItemPosGenerator>();
        generator.randomPos = markers;
        generator.itemToCollect = candy;

        timerScript = Make("Timer", 0f, 1f).AddComponent<TimerScript>();
        timerScript.thePlayer = playerMovement;
        timerScript.timerText = Text("Timer Text", false);
        timerScript.touchText = Text("Touch Text", true);
        timerScript.pointText = Text("Point Text", false);
        timerScript.losePanel = Sign("Lose Panel", false);
        timerScript.lose = Sound("Lose Sound");
        timerScript.canCount = true;
        timerScript.gameTimer = 30f;
        // mainTimer is non-public, so reflection sets it; if TimerScript lacks that instance
        // field, GetField gives null and this line throws, failing the constructor.
        typeof(TimerScript).GetField("mainTimer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(timerScript, 30f);

        GameObject menu = Make("Menu", 0f, 0f);
        menuManager = menu.AddComponent<MenuManager>();
        menuManager.pauseMenu = Sign("Pause Menu", true);
        menuManager.deathMenu = Sign("Death Menu", false);
        menuManager.inventoryMenu = Sign("Inventory Menu", false);
        menuManager.mainMenuLevel = "MainMenu";
        menu.AddComponent<Toggle>();
        menuLoader = menu.AddComponent<MenuLoader>();
        menuLoader.NameOfLevel = "Level1";
    }

    /// <summary>
    /// Objects join the scene in creation order, which is the order in which frames broadcast to
    /// behaviours and physics visits colliders.
    /// </summary>
    static GameObject Make(string name, float x, float y)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    // An object with a box collider of that size; a trigger when isTrigger.
    static GameObject Box(string name, float x, float y, float width, float height, bool isTrigger)
    {
        GameObject o = Make(name, x, y);
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return o;
    }

    /// <summary>
    /// Only objects made here reach signs, and so the status line's shown list.
    /// </summary>
    GameObject Sign(string name, bool active)
    {
        GameObject o = Make(name, 0f, 0f);
        o.SetActive(active);
        signs.Add(o);
        return o;
    }

    Text Text(string name, bool sign)
    {
        GameObject o = sign ? Sign(name, true) : Make(name, 0f, 0f);
        return o.AddComponent<Text>();
    }

    static AudioSource Sound(string name)
    {
        return Make(name, 0f, 0f).AddComponent<AudioSource>();
    }

    #endregion

    #region Play

    /// <summary>
    /// Find skips inactive objects, so this is null before a copy exists or while it is hidden;
    /// Status then prints nothing after "at".
    /// </summary>
    public GameObject candyCopy => GameObject.Find("Candy(Clone)");

    /// <summary>
    /// Evaluated on each read, so it includes behaviours added later, such as a spawned copy's, and
    /// those on inactive objects.
    /// </summary>
    public IEnumerable<MonoBehaviour> behaviours => GameObject.scene.SelectMany(o => o.components.OfType<MonoBehaviour>());

    /// <summary>
    /// Every frame holds the same keys, so GetKeyDown fires only on the first frame, and only if
    /// the keys were not held the frame before; Play(60, KeyCode.D) walks for 60 frames, and 0
    /// frames run nothing.
    /// </summary>
    public void Play(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    public string Status()
    {
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        string shown = string.Join(", ", signs.Where(s => s.activeSelf).Select(s => s.name));
        return $"frame {Time.frameCount} | player {player.transform.position} velocity {body.velocity}"
            + $" State {player.GetComponent<Animator>().GetInteger("State")} facing {player.transform.localScale.x}"
            + $" | camera {mainCamera.transform.position} | timer {timerScript.timerText.text} points {timerScript.pointText.text}"
            + $" | timeScale {Time.timeScale} | level {Application.loadedLevelName} | shown: {shown}"
            + $" | table {(table.activeSelf ? "shown" : "hidden")} | Candy(Clone) at {candyCopy?.transform.position}"
            + $" | platform offset {platform.rotationalOffset}";
    }

    #endregion
}
