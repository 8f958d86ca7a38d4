// The start: does the engine's part and no more. It builds the game scene in code, as the scene file
// would hold it, and plays it from commands typed one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SgLib;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// No scene object is kept in a field. Commands and Status look objects up anew, so they still work
/// after Open rebuilds the scene.
/// </summary>
public static class Program
{
    /// <summary>
    /// Wait and Tap advance the engine only in steps of this 1/60 s.
    /// </summary>
    const float FrameTime = 1f / 60f;

    /// <summary>
    /// Engine.Prefab keeps these out of the object list, so scripts cannot find them, Open never
    /// removes them, and every rebuilt scene reuses them.
    /// </summary>
    static readonly GameObject[] planePrefabs = { MakePlane(PlaneType.One), MakePlane(PlaneType.Two), MakePlane(PlaneType.Three) };
    static readonly GameObject[] characterPrefabs = { MakeCharacter("Character1"), MakeCharacter("Character2") };
    static readonly GameObject spawnerPrefab = Engine.Prefab("Row").AddComponent<SpawnerController>().gameObject;
    /// <summary>
    /// SetTrigger("Jump") plays this clip by name, and at 0.5 s the clip sends OnAnimationEnd to
    /// each component of the player.
    /// </summary>
    static readonly AnimationClip jumpClip = new AnimationClip
    {
        name = "Jump",
        length = 0.5f,
        events = new[] { new AnimationEvent { functionName = "OnAnimationEnd", time = 0.5f } }
    };

    /// <summary>
    /// The first word is the command, the second its value, and the rest is ignored. A status line
    /// follows every command, failed or not.
    /// </summary>
    static void Main()
    {
        Open();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Run(words[0], words.Length > 1 ? words[1] : null);
            }
            catch (Exception e)
            {
                // Reflection wraps a member's exception in a TargetInvocationException, so its
                // inner exception holds the game's message.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Destroys whatever the engine holds and opens the game scene.
    /// </summary>
    public static void Open()
    {
        // Registering again replaces the builder, so Open can run any number of times.
        Engine.AddScene("Game", BuildScene);
        Engine.Open("Game");
    }

    public static void Wait(float seconds)
    {
        // wait 1 runs 60 frames, wait 0.25 runs 15, and anything under half a frame runs none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Step(FrameTime);
        }
    }

    public static void Tap()
    {
        // The flag reaches Input in the next Step and is cleared there, so GetMouseButtonDown(0)
        // holds for this frame only.
        Engine.Tap();
        Engine.Step(FrameTime);
    }

    /// <summary>
    /// What a UI button's On Click does: calls a public method of the scene's object of that type,
    /// or sets a public field or property.
    /// </summary>
    static void Run(string command, string value)
    {
        // Other commands read Type.Member, such as ScoreManager.AddScore 5.
        if (command == "tap")
        {
            Tap();
            return;
        }
        if (command == "wait")
        {
            Wait(float.Parse(value, CultureInfo.InvariantCulture));
            return;
        }
        string[] parts = command.Split('.');
        Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        // The target is the first live component of that type. A command without exactly one dot,
        // an unknown type or a type with no object in the scene ends in the error below.
        Object target = type == null || parts.Length != 2 ? null : Object.FindObjectOfType(type);
        if (target == null)
        {
            throw new ArgumentException("no such command or object: " + command);
        }
        // Only public members are found, and a method wins over a property or field of the same
        // name.
        MethodInfo method = type.GetMethod(parts[1]);
        PropertyInfo property = type.GetProperty(parts[1]);
        FieldInfo field = type.GetField(parts[1]);
        if (method != null)
        {
            // The value feeds the first parameter and the others take their defaults: AddScore 5
            // passes { 5 }, and Reset passes nothing.
            method.Invoke(target, method.GetParameters().Select((p, i) => i == 0 && value != null ? Parse(value, p.ParameterType) : p.DefaultValue).ToArray());
        }
        else if (property != null)
        {
            property.SetValue(target, Parse(value, property.PropertyType));
        }
        else
        {
            field.SetValue(target, Parse(value, field.FieldType));
        }
    }

    /// <summary>
    /// Invariant culture makes 0.5 parse alike in every locale. Only types that Convert handles,
    /// such as numbers and bool, work.
    /// </summary>
    static object Parse(string value, Type type) => Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

    static string Status()
    {
        GameManager gameManager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
        PlayerController player = (PlayerController)Object.FindObjectOfType(typeof(PlayerController));
        // Rows are listed by increasing z, each as z:planes with z rounded, so 3:2 is the spawner
        // at z 3 holding two planes.
        string rows = string.Join(" ", Object.FindObjectsOfType<SpawnerController>()
            .OrderBy(s => s.transform.position.z)
            .Select(s => $"{s.transform.position.z:0}:{s.GetComponentsInChildren<PlaneController>().Length}"));
        string playerText = player == null ? "gone" : $"{player.childPlayer.GetComponent<MeshFilter>().sharedMesh.name} at {player.transform.position}";
        return $"t {Time.time:0.00} | {gameManager?.GameState} | score {ScoreManager.Instance?.Score} | games {GameManager.GameCount}"
            + $" | jumps {player?.count} | player {playerText} | rows (z:planes) {rows}";
    }

    /// <summary>
    /// Each Awake runs as its component is added, before the fields below are set. All wiring must
    /// be done before the first Engine.Step, which runs Start.
    /// </summary>
    static void BuildScene()
    {
        GameObject firstPlane = new GameObject("FirstPlane", typeof(BoxCollider));
        // A 4 by 1 by 2 box at the origin, so its top is at y 0.5.
        firstPlane.GetComponent<BoxCollider>().size = new Vector3(4, 1, 2);

        UIManager uiManager = new GameObject("UIManager").AddComponent<UIManager>();
        uiManager.loadingUI = new GameObject("LoadingUI");
        uiManager.loadingUI.transform.SetParent(uiManager.transform);

        new GameObject("ScoreManager", typeof(ScoreManager));
        // AudioSource comes first, since SoundManager's Awake fetches it as soon as SoundManager
        // is added.
        SoundManager soundManager = new GameObject("SoundManager", typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        soundManager.jump = new AudioClip { name = "jump" };
        soundManager.gameOver = new AudioClip { name = "gameOver" };
        new GameObject("CharacterManager").AddComponent<CharacterManager>().characters = characterPrefabs;

        GameObject canvas = new GameObject("MainCanvas");
        new GameObject("Text", typeof(Text)).transform.SetParent(canvas.transform);
        new GameObject("GooglePlayTest", typeof(GooglePlayTest));

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        GameObject player = new GameObject("Player", typeof(Rigidbody), typeof(Animator), typeof(PlayerController));
        // This is FirstPlane's top (0 + 1 / 2), so the falling body is caught at once.
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.GetComponent<Animator>().clips.Add(jumpClip);
        PlayerController playerController = player.GetComponent<PlayerController>();
        playerController.UIManager = uiManager;
        playerController.gameManager = gameManager;
        playerController.playerJump = jumpClip;
        playerController.childPlayer = new GameObject("ChildPlayer", typeof(MeshFilter), typeof(MeshRenderer));
        playerController.childPlayer.transform.SetParent(player.transform);

        gameManager.playerController = playerController;
        gameManager.spawnerPrefab = spawnerPrefab;
        gameManager.uiManager = uiManager;
        gameManager.firstPlane = firstPlane;
        gameManager.planes = planePrefabs;
    }

    static GameObject MakePlane(PlaneType type)
    {
        // Named PlaneOne, PlaneTwo or PlaneThree, with FirstPlane's box so the player can land on
        // it.
        GameObject plane = Engine.Prefab("Plane" + type);
        plane.tag = "Plane";
        plane.AddComponent<PlaneController>().type = type;
        plane.AddComponent<BoxCollider>().size = new Vector3(4, 1, 2);
        return plane;
    }

    static GameObject MakeCharacter(string name)
    {
        GameObject character = Engine.Prefab(name);
        character.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
        character.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
        return character;
    }
}
