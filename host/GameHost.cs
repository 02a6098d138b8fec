/*
 * Builds in code the scene the game expects and drives it one command line at a time. The
 * constructor creates the controllers and managers, gives UIController's GameObject fields new
 * objects and PropertiesManager's sprite arrays named sprites, and lays out the table, six
 * pockets, cue ball and racked balls. It then fills empty fields by reflection, registers the
 * buttons whose interactable state guards taps, and calls Awake on every behaviour before Start on
 * any. Step parses a line into a frame count, a roll, a pot or a tap, advances one frame and
 * returns a text picture of the active objects. State is shared through the static
 * GameObject.sceneObjects list, the buttons list and the quit flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part and no more: builds in code what the scene would hold, calls Awake then
/// Start, runs frames, turns command lines into the taps and physics events a player and the engine
/// would give, and prints the screen.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Used as the collider radius and resting height of every ball, as the pockets' height, and as
    /// the basis of the rack spacing.
    /// </summary>
    public const float BallRadius = 0.028575f;

    /// <summary>
    /// Includes NonPublic so Call reaches private messages such as BallManager's Awake and
    /// OnTriggerEnter.
    /// </summary>
    private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The [Header] groups of UIController and LString that name a screen, and that screen's field.
    private static readonly Dictionary<string, string> headerScreens = new Dictionary<string, string>
    {
        { "TopBar elements", "topBar" },
        { "Main Menu elements", "screenMainMenu" },
        { "main screen", "screenMainMenu" },
        { "spin and win screen", "screenSpinAndWin" },
        { "hi lo screen", "screenHiLo" },
        { "tournament selection sreen", "screenTournamentSelection" },
        { "1vs1 selection sreen", "screen1VS1Selection" },
        { "Profile elements", "screenProfile" },
        { "profile sreen", "screenProfile" },
        { "Tournament round screen elements", "screenTournamentRound" },
        { "tournament round sreen", "screenTournamentRound" },
        { "Ingame elements", "screenInGame" },
        { "Win/Lost screen elements", "screenWinLost" },
        { "winlost sreen", "screenWinLost" },
        { "Tournament Win/Lost screen elements", "screenTournamentWinLost" },
        { "tournament winlost sreen", "screenTournamentWinLost" },
        { "Settings screen elements", "screenSettings" },
        { "settings sreen", "screenSettings" },
        { "pause sreen", "screenPauseMenu" },
        { "quit sreen", "screenQuit" },
        { "Controller", "screenInstructions" },
        { "instructions screen", "screenInstructions" },
    };

    public readonly UIController ui;
    /// <summary>
    /// Set by Application.quitting; once true, Step returns only its error text and Program stops
    /// reading input.
    /// </summary>
    public bool quit;

    private readonly GameObject pocketTrigger;
    /// <summary>
    /// Only buttons added here are checked by Tap; each pairs a button with the component and
    /// handler name its tap runs.
    /// </summary>
    private readonly List<(Button button, Component target, string handler)> buttons = new List<(Button, Component, string)>();

    public GameHost()
    {
        // The scene list is static, so without this objects from an earlier host would be wired,
        // updated and printed again.
        GameObject.sceneObjects.Clear();
        // timeScale is static; left at zero it would stop Frame's physics step and make roll and
        // pot refuse every ball.
        Time.timeScale = 1;
        Application.quitting += () => quit = true;

        ui = new GameObject("UIController").AddComponent<UIController>();
        new GameObject("GameController").AddComponent<GameController>();
        new GameObject("TextManager").AddComponent<LString>();
        PropertiesManager properties = new GameObject("PropertiesManager").AddComponent<PropertiesManager>();
        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        new GameObject("SoundController").AddComponent<SoundController>();
        AIController ai = new GameObject("AIController").AddComponent<AIController>();
        new GameObject("GhostBall").AddComponent<GhostBallController>();

        // The background, the top bars and the screens.
        foreach (FieldInfo field in typeof(UIController).GetFields())
            if (field.FieldType == typeof(GameObject))
                field.SetValue(ui, new GameObject(field.Name));
        // Gives the background a named sprite so Screen has something to print for it.
        ui.backGround.AddComponent<Image>().sprite = new Sprite("backGround");

        // Each sprite is named after its array and slot, for example "cueSprites[2]", so the
        // printed screen shows which entry a card uses.
        foreach ((string field, int count) in new[] { ("bigAvatarSprites", 6), ("smallAvatarSprites", 6), ("cueSprites", 5),
            ("casinoSprites", 5), ("tableBg", 5), ("table", 5), ("backgroundSprites", 5), ("smallBallSprites", 15), ("buttons", 2), ("musicOnOff", 2) })
            typeof(PropertiesManager).GetField(field).SetValue(properties, Enumerable.Range(0, count).Select(i => new Sprite(field + "[" + i + "]")).ToArray());

        // The table: its top, six pocket mouths, the cue ball and the 15 racked balls, and the pocket trigger.
        ai.tableSize = new GameObject("Table");
        // The table top is 2.54 by 1.27 on x and z, centred on the origin; AIController reads its
        // size from these bounds.
        ai.tableSize.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(2.54f, 0.05f, 1.27f));
        ai.ghostPocketsGO = new GameObject("GhostPockets");
        // Three x values times two z values give six mouths: the four corners and the middle of
        // each long rail.
        foreach (float x in new[] { -1.27f, 0, 1.27f })
            foreach (float z in new[] { -0.635f, 0.635f })
                Child(ai.ghostPocketsGO, "pocket", typeof(Transform)).transform.position = new Vector3(x, BallRadius, z);

        // The cue ball has no parent, so it is a top-level object, a quarter of the table's length
        // left of centre.
        ai.cueBall = MakeBall(null, "CueBall", new Vector3(-0.635f, BallRadius, 0));
        ai.ballsGO = new GameObject("Balls");
        // Ball numbers by rack slot, apex first: the black in the middle of the third row.
        int[] rack = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 13, 6, 14, 7, 15 };
        // One diameter plus a millimetre, 0.05815, so racked balls start apart rather than
        // touching.
        float spacing = 2 * BallRadius + 0.001f;
        for (int number = 1; number <= 15; number++)
        {
            int slot = Array.IndexOf(rack, number);
            // Row r begins at slot r(r+1)/2, so this inverts the triangular number. Ball 8 is slot
            // 4: (sqrt(33) - 1) / 2 is about 2.37, giving row 2, and place 4 - 3 = 1, the middle
            // of the third row at z = 0.
            int row = (int)((Math.Sqrt(8 * slot + 1) - 1) / 2);
            int place = slot - row * (row + 1) / 2;
            // Rows step along x by spacing times 0.866 (cos 30°) so they nest; subtracting row / 2
            // centres each row on z = 0.
            Vector3 position = new Vector3(0.635f + row * spacing * 0.866f, BallRadius, (place - row / 2f) * spacing);
            // Balls are created in number order under Balls, and BallManager.Awake numbers the
            // children tagged "Ball" in the order it finds them.
            MakeBall(ai.ballsGO, "Ball" + number, position).tag = "Ball";
        }

        // ballsGO and cueBall are GameObjects, which Wire never fills, so the pocket trigger's
        // BallManager gets them here.
        pocketTrigger = new GameObject("PocketTrigger");
        BallManager ballManager = pocketTrigger.AddComponent<BallManager>();
        ballManager.ballsGO = ai.ballsGO;
        ballManager.cueBall = ai.cueBall;

        // The scripts that live on the screens, and the cards of the lists.
        ui.wheelSpin = ui.screenSpinAndWin.AddComponent<WheelSpin>();
        ui.hiloScript = ui.screenHiLo.AddComponent<HiLoScript>();
        ui.scrollRectSnapTournament = ui.screenTournamentSelection.AddComponent<ScrollRectSnap>();
        ui.scrollRectSnap1vs1 = ui.screen1VS1Selection.AddComponent<ScrollRectSnap>();
        // Cards are named "venue 0" to "venue 4"; the UI keeps their GameObjects, not the scripts.
        ui.windows = Cards<CasinoWindowScript>(ui.screenTournamentSelection, "venue", 5).ConvertAll(card => card.gameObject);
        ui.windows2 = Cards<CasinoWindowScript>(ui.screen1VS1Selection, "venue", 5).ConvertAll(card => card.gameObject);
        ui.cueWindows = Cards<CueItemScript>(ui.screenCueShop, "cue", 5).ConvertAll(card => card.gameObject);
        ui.avatarWindows = Cards<AvatarWindowScript>(ui.screenAvatarSelect, "avatar", 6).ConvertAll(card => card.gameObject);
        ui.trophies = Cards<Image>(ui.screenProfile, "trophy", 10);
        ui.trophies.ForEach(trophy => trophy.sprite = new Sprite(trophy.gameObject.name));
        ui.playerBallsImg = Cards<Image>(ui.screenInGame, "playerBall", 7);
        ui.aiBallsImg = Cards<Image>(ui.screenInGame, "aiBall", 7);

        // Behaviours returns a copy, so objects Wire adds do not change this loop.
        foreach (MonoBehaviour behaviour in Behaviours())
            Wire(behaviour);

        // These follow Wire because spinButton, hiButton, loButton and rematchBtn are created
        // there.
        buttons.Add((ui.wheelSpin.spinButton, ui.wheelSpin, "Spin"));
        buttons.Add((ui.hiloScript.hiButton, ui.hiloScript, "PressHI"));
        buttons.Add((ui.hiloScript.loButton, ui.hiloScript, "PressLO"));
        buttons.Add((ui.rematchBtn, ui, "CallGame"));

        // Every Awake runs before any Start, so Start can rely on what any Awake prepared.
        foreach (MonoBehaviour behaviour in Behaviours())
            Call(behaviour, "Awake");
        foreach (MonoBehaviour behaviour in Behaviours())
            Call(behaviour, "Start");
    }

    /// <summary>
    /// Carries out one line, then one frame passes, and gives what the screen shows; a line that
    /// can't be carried out gives a one-line error first. Nothing more once the game has quit.
    /// </summary>
    public string Step(string line)
    {
        string error = "";
        try
        {
            Run(line.Trim());
        }
        catch (Exception e)
        {
            // Handlers run through reflection, so the game's own exception is unwrapped to print
            // its message.
            error = "error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message + "\n";
        }
        if (quit) return error;

        // Every line, even a blank or failed one, passes one frame; Program's first Step("") uses
        // this to draw the opening screen.
        Frame();
        return error + Screen();
    }

    private void Run(string line)
    {
        // At most two words: the command and the rest of the line, so "frames 10" gives "frames"
        // and "10".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;

        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "frames":
                // "frames 3" runs three frames here and Step adds one, four in all; a missing or
                // non-numeric count throws and is reported.
                for (int i = int.Parse(argument); i > 0; i--) Frame();
                break;
            case "roll":
                // A fixed push along +x; GameController.Update sees the moving ball and marks a
                // shot as under way.
                Body(argument).velocity = new Vector3(0.5f, 0, 0);
                break;
            case "pot":
                // Body first checks the ball is on the table and free to move, then every
                // behaviour on the trigger receives the collider as if the ball fell in.
                Collider ball = Body(argument).GetComponent<Collider>();
                foreach (MonoBehaviour behaviour in pocketTrigger.GetComponents<MonoBehaviour>())
                    Call(behaviour, "OnTriggerEnter", ball);
                break;
            default:
                Tap(words[0], argument);
                break;
        }
    }

    /// <summary>
    /// Update on every active behaviour, then the physics step while time runs.
    /// </summary>
    public void Frame()
    {
        // Behaviours is read again each frame, and only objects active in the hierarchy get
        // Update.
        foreach (MonoBehaviour behaviour in Behaviours())
            if (behaviour.gameObject.activeInHierarchy)
                Call(behaviour, "Update");
        // With time stopped there is no physics step, so balls keep their velocities.
        if (Time.timeScale > 0)
            Physics.Simulate(0.02f);
    }

    /// <summary>
    /// The index-th component of that type in scene order.
    /// </summary>
    public static T Find<T>(int index = 0)
    {
        // ElementAt throws when fewer than index + 1 components of that type exist.
        return GameObject.sceneObjects.SelectMany(gameObject => gameObject.GetComponents<T>()).ElementAt(index);
    }

    /// <summary>
    /// A tap on the button wired to Type[#N].Method, with the handler's arguments; a property name
    /// in its place is a drag that sets it (a scroll's position).
    /// </summary>
    private void Tap(string target, string argument)
    {
        // For example "CasinoWindowScript#2.Set1V1CasinoWindow 3": the third such card, with
        // handler argument 3.
        string[] parts = target.Split('.', 2);
        string[] typeAndIndex = parts[0].Split('#');
        int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) : 0;
        // Matches the exact type name, not base types; an index past the last match gives null.
        Component component = GameObject.sceneObjects.SelectMany(gameObject => gameObject.GetComponents<Component>())
            .Where(c => c.GetType().Name == typeAndIndex[0]).ElementAtOrDefault(index);
        // A target with no ".Handler" part also ends here.
        if (component == null || parts.Length < 2) throw new ArgumentException("no " + parts[0] + " in the scene");

        List<Button> shown = buttons.Where(b => b.target == component && b.handler == parts[1] && b.button.gameObject.activeInHierarchy)
            .Select(b => b.button).ToList();
        // Refuses only when at least one visible registered button exists and none is
        // interactable; handlers with no shown button can always be called.
        if (shown.Count > 0 && !shown.Any(button => button.interactable))
            throw new InvalidOperationException("the button of " + target + " can't be pressed");

        string[] values = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        MethodInfo method = component.GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public);
        PropertyInfo property = component.GetType().GetProperty(parts[1]);
        // Word i becomes parameter i in the invariant culture; too few words throw and are
        // reported, extra words are ignored.
        if (method != null)
            method.Invoke(component, method.GetParameters().Select((p, i) => Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
        else if (property != null)
            property.SetValue(component, Convert.ChangeType(values[0], property.PropertyType, CultureInfo.InvariantCulture));
        else
            throw new ArgumentException(parts[0] + " has no handler " + parts[1]);
    }

    /// <summary>
    /// The body of ball N (0 is the cue ball), which must be on the table, free to move, with time running.
    /// </summary>
    private Rigidbody Body(string number)
    {
        int ballNumber = int.Parse(number);
        // The first active ball with that number; a potted ball is inactive and so not found.
        Ball ball = GameObject.sceneObjects.Select(gameObject => gameObject.GetComponent<Ball>())
            .FirstOrDefault(b => b != null && b.BallNumber == ballNumber && b.gameObject.activeInHierarchy);
        if (ball == null) throw new ArgumentException("ball " + number + " is not on the table");
        Rigidbody body = ball.GetComponent<Rigidbody>();
        // Kinematic balls, after SetBallsToKinematic, or a stopped clock refuse the move.
        if (body.isKinematic || Time.timeScale == 0) throw new InvalidOperationException("ball " + number + " can't move now");
        return body;
    }

    /// <summary>
    /// Each active top-level object with what it shows, then, while the in-game screen is up, the balls on the table.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("---\n");
        foreach (GameObject gameObject in GameObject.sceneObjects)
        {
            // Only active top-level objects start a block; their children are reached through
            // Describe.
            if (gameObject.transform.parent != null || !gameObject.activeSelf) continue;
            StringBuilder lines = new StringBuilder();
            Describe(gameObject.transform, "", lines);
            // An object whose tree shows nothing is left out entirely.
            if (lines.Length > 0) screen.Append(gameObject.name).Append('\n').Append(lines);
        }

        if (ui.screenInGame.activeInHierarchy)
        {
            screen.Append("balls\n");
            foreach (Ball ball in GameObject.sceneObjects.Select(gameObject => gameObject.GetComponent<Ball>()))
            {
                if (ball == null || !ball.gameObject.activeInHierarchy) continue;
                // " rolling" is added only for a nonzero velocity, so balls at rest show just
                // their position.
                Vector3 velocity = ball.GetComponent<Rigidbody>().velocity;
                screen.Append("  ").Append(ball.BallNumber).Append(" at ").Append(ball.transform.position)
                    .Append(velocity.magnitude > 0 ? " rolling " + velocity : "").Append('\n');
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// Each shown object is labelled by its path below the top-level object, for example "venue
    /// 0/casinoName"; the top object itself uses its own name.
    /// </summary>
    private static void Describe(Transform transform, string path, StringBuilder lines)
    {
        GameObject gameObject = transform.gameObject;
        Text text = gameObject.GetComponent<Text>();
        Image image = gameObject.GetComponent<Image>();
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        Button button = gameObject.GetComponent<Button>();
        string shown = "";
        if (text != null)
            shown += " \"" + text.text + "\"";
        // An image faded out to nothing shows nothing.
        if (image != null && image.color.a > 0)
            shown += " " + SpriteName(image.sprite, image.color.a);
        if (spriteRenderer != null)
            shown += " " + SpriteName(spriteRenderer.sprite, 1);
        if (button != null)
            shown += button.interactable ? " [can be pressed]" : " [can't be pressed]";
        if (shown.Length > 0)
            lines.Append("  ").Append(path.Length > 0 ? path : gameObject.name).Append(':').Append(shown).Append('\n');

        // An inactive child is skipped with its whole subtree.
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                Describe(child, (path.Length > 0 ? path + "/" : "") + child.gameObject.name, lines);
    }

    private static string SpriteName(Sprite sprite, float alpha)
    {
        // Alpha below 1 prints with at most two decimals, so 0.5 prints as " alpha 0.5".
        return (sprite == null ? "(no sprite)" : sprite.name) + (alpha < 1 ? " alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture) : "");
    }

    /// <summary>
    /// Fills each empty field: the game's own scripts with the one in the scene, elements with a new
    /// object named after the field, under the screen that its [Header] group names.
    /// </summary>
    private void Wire(Component component)
    {
        // Fields are placed under the component's own object until a header naming a screen moves
        // them.
        GameObject parent = component.gameObject;
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            // A screen header changes parent for this field and every later one; headers not in
            // the table, such as "Managers", leave it as it is.
            foreach (HeaderAttribute header in field.GetCustomAttributes<HeaderAttribute>())
                if (headerScreens.TryGetValue(header.header, out string screen))
                    parent = (GameObject)typeof(UIController).GetField(screen).GetValue(ui);

            // Fields already set are kept, including those the constructor filled by hand.
            if (field.GetValue(component) != null) continue;
            // A field of one of the game's own types gets the first behaviour in the scene that is
            // an instance of it; First throws if there is none.
            if (field.FieldType.Assembly == typeof(UIController).Assembly)
                field.SetValue(component, Behaviours().First(behaviour => field.FieldType.IsInstanceOfType(behaviour)));
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(component, Child(parent, field.Name, field.FieldType));
        }
    }

    private static GameObject MakeBall(GameObject parent, string name, Vector3 position)
    {
        GameObject ball = new GameObject(name);
        // A null parent makes the ball a top-level object.
        ball.transform.parent = parent?.transform;
        ball.transform.position = position;
        ball.AddComponent<SphereCollider>().radius = BallRadius;
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Ball>();
        return ball;
    }

    private static List<T> Cards<T>(GameObject screen, string name, int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => (T)Child(screen, name + " " + i, typeof(T))).ToList();
    }

    private static Component Child(GameObject parent, string name, Type component)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        // Every object already has a Transform, so it is returned instead of added.
        return component == typeof(Transform) ? child.transform : child.AddComponent(component);
    }

    private static List<MonoBehaviour> Behaviours()
    {
        return GameObject.sceneObjects.SelectMany(gameObject => gameObject.GetComponents<MonoBehaviour>()).ToList();
    }

    private static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
    {
        // A behaviour without the method is skipped, so messages like Update or OnTriggerEnter
        // need not exist on every script.
        behaviour.GetType().GetMethod(message, AnyInstance)?.Invoke(behaviour, arguments);
    }
}
