// The engine's part at run time: steps the scene's frames and turns typed commands into the
// player's taps, swipes, drags and keys; `show` prints what the player would see now.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
    /// <summary>
    /// Each Frame advances the scene by 0.02 seconds of game time, so one second of Wait is 50
    /// frames.
    /// </summary>
    public const float FrameSeconds = 0.02f;
    /// <summary>
    /// The help text printed after an unknown command; the switch in Execute is what decides which
    /// words work.
    /// </summary>
    public const string Commands = "tap NAME, press NAME, release NAME, swipe left|right, drag up|down, key NAME, wait SECONDS, show, quit";

    /// <summary>
    /// Show reads this at MainMenuControlScript.currScreen + 2, so a currScreen of 0 names
    /// "levels", and only values from -2 to 2 fall inside the five entries.
    /// </summary>
    private static readonly string[] menuScreens = { "settings", "instructions", "levels", "daily", "exit" };

    public readonly GameScene game;
    private readonly TextWriter output;
    /// <summary>
    /// How many of the scene's errors have already been printed; Frame prints only those past this
    /// count, so each error is written once.
    /// </summary>
    private int reportedErrors;

    public Player(GameScene game, TextWriter output)
    {
        this.game = game;
        this.output = output;
    }

    /// <summary>Loads the scene and plays the intro up to the menu.</summary>
    public void Start()
    {
        // The scene's own output is pointed at the same writer before Load runs.
        UnityEngine.SceneManagement.Scene.output = output;
        game.Load();
        MainMenuControlScript menu = game.menuScreens.GetComponent<MainMenuControlScript>();
        // At most 500 frames, which is 10 seconds of game time, waiting for the menu to report
        // startEnded; if it never does, the loop still ends and Show prints whatever is there.
        for (int i = 0; i < 500 && !menu.startEnded; i++)
            Frame();
        output.WriteLine(Show());
    }

    /// <summary>Runs one typed command; false once the program is to end.</summary>
    public bool Execute(string line)
    {
        // A count of 2 keeps everything after the command word as one argument, so a name with
        // spaces stays whole; the argument is trimmed again below.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the program running.
        if (words.Length == 0)
            return true;
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        // Command words match exactly, case included.
        switch (words[0])
        {
            case "tap":
                // A tap is a press and a release of the same object in one call; a separate press
                // leaves the object in pressed for a later release.
                Pointer(argument, true, true);
                break;
            case "press":
                Pointer(argument, true, false);
                break;
            case "release":
                Pointer(argument, false, true);
                break;
            case "swipe":
                Swipe(argument);
                break;
            case "drag":
                Drag(argument);
                break;
            case "key":
                // Enum.TryParse without ignoreCase needs the KeyCode spelling with its capitals
                // and also accepts a numeric value; None is refused.
                if (Enum.TryParse(argument, out KeyCode key) && key != KeyCode.None)
                {
                    Input.PressKey(key);
                    Frame();
                    Wait(0.2f);
                }
                else
                {
                    output.WriteLine("unknown key: " + argument);
                }
                break;
            case "wait":
                // The invariant culture makes "2.5" parse the same on any system locale; negative
                // seconds are refused.
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0)
                    Wait(seconds);
                else
                    output.WriteLine("wait takes seconds, for example: wait 2");
                break;
            case "show":
                output.WriteLine(Show());
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + words[0] + " (commands: " + Commands + ")");
                break;
        }
        // Checked after every command, so a tap or key that makes the game quit ends the loop even
        // though its case finished normally.
        if (Application.quitRequested)
        {
            output.WriteLine("the game has quit");
            return false;
        }
        return true;
    }

    public void Frame()
    {
        // After each frame, any new scene errors are printed, only the first line of each.
        game.scene.Frame(FrameSeconds);
        while (reportedErrors < game.scene.errors.Count)
            output.WriteLine("error: " + game.scene.errors[reportedErrors++].Split('\n')[0]);
    }

    /// <summary>Frames of game time; a stopped clock gives up after a while.</summary>
    public void Wait(float seconds)
    {
        // The end is measured on the game clock, so the wait follows Time.time and not the number
        // of frames.
        float end = Time.time + seconds;
        // The frame cap is 20 times the frames the wait should need, plus one: wait 1 allows at
        // most 1001 frames, so a clock that does not advance still lets the command return.
        int limit = (int)(seconds / FrameSeconds) * 20 + 1;
        // The 1e-4 margin keeps float rounding in Time.time from adding one extra frame at the
        // end; a quit request also stops the wait.
        for (int frames = 0; Time.time < end - 1e-4f && frames < limit && !Application.quitRequested; frames++)
            Frame();
    }

    // ---------------------------------------------------------------- input

    private GameObject pressed;

    /// <summary>
    /// Runs press, release or both on the named object, with the mouse moved to its screen point
    /// and the tk2d events raised directly.
    /// </summary>
    private void Pointer(string name, bool down, bool up)
    {
        // A release goes to the object pressed, wherever the finger has gone since.
        GameObject target = !down && pressed != null && pressed.name == name ? pressed : Target(name);
        // While a covering panel is visible, anything not inside it is refused, as a real tap
        // would land on the panel.
        GameObject cover = game.coveringPanels.FirstOrDefault(Visible);
        if (target != null && cover != null && !GameScene.IsUnder(target, cover))
        {
            output.WriteLine(name + " is behind " + cover.name);
            target = null;
        }
        // Only a press on its own remembers its target; a tap or a release clears it.
        pressed = down && !up ? target : null;
        if (target == null)
            return;
        tk2dUIItem item = target.GetComponent<tk2dUIItem>();
        // An unusable item still receives the simulated events; the message only warns.
        if (item != null && !item.isUsable)
            output.WriteLine(name + " does not respond");
        if (down)
        {
            // The mouse is moved to the object's screen point before the button goes down, so
            // scripts reading Input see the tap there.
            Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
            Input.SetMouseButton(true);
            item?.SimulateDown();
            Frame();
        }
        if (up)
        {
            Input.SetMouseButton(false);
            item?.SimulateUp();
            item?.SimulateClick();
            Frame();
            Wait(0.5f);
        }
    }

    /// <summary>A finger across the middle of the screen; left goes to the next menu screen.</summary>
    private void Swipe(string direction)
    {
        if (direction != "left" && direction != "right")
        {
            output.WriteLine("swipe left or swipe right");
            return;
        }
        // A left swipe moves the finger towards smaller x, a right swipe towards larger x.
        float step = direction == "left" ? -40f : 40f;
        // The start sits 4.5 steps back from the centre and nine steps follow, so the path is
        // centred: for left, x runs from width/2 + 180 to width/2 - 180 over ten frames.
        Vector2 point = new Vector2(Screen.width / 2f - 4.5f * step, Screen.height / 2f);
        Input.SetTouch(TouchPhase.Began, point);
        Frame();
        for (int i = 0; i < 8; i++)
        {
            point.x += step;
            Input.SetTouch(TouchPhase.Moved, point);
            Frame();
        }
        point.x += step;
        Input.SetTouch(TouchPhase.Ended, point);
        Frame();
        Wait(0.5f);
    }

    /// <summary>The mouse held from the middle of the screen, three units up or down.</summary>
    private void Drag(string direction)
    {
        if (direction != "up" && direction != "down")
        {
            output.WriteLine("drag up or drag down");
            return;
        }
        // The button is held for 11 frames with the position set before each one, from the centre
        // to 300 pixels above or below it; the last increment is never applied.
        Vector3 point = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        for (int i = 0; i <= 10; i++)
        {
            Input.mousePosition = point;
            Input.SetMouseButton(true);
            Frame();
            point.y += direction == "up" ? 30f : -30f;
        }
        // The release happens at the last held position, since the mouse position is not moved
        // again.
        Input.SetMouseButton(false);
        Frame();
        Wait(0.3f);
    }

    /// <summary>The object of that name on screen, a usable button first.</summary>
    private GameObject Target(string name)
    {
        // Names are searched across the whole scene, hidden objects included, so a missing name
        // and an off-screen one get different messages.
        List<GameObject> named = game.scene.gameObjects.Where(o => o.name == name).ToList();
        if (named.Count == 0)
        {
            output.WriteLine("no such thing: " + name);
            return null;
        }
        List<GameObject> visible = named.Where(Visible).ToList();
        if (visible.Count == 0)
        {
            output.WriteLine(name + " is not on screen");
            return null;
        }
        // Usable buttons rank 0, unusable ones 1 and plain objects 2; OrderBy is stable, so ties
        // keep scene order.
        return visible.OrderBy(o => o.GetComponent<tk2dUIItem>() == null ? 2 : o.GetComponent<tk2dUIItem>().isUsable ? 0 : 1).First();
    }

    // ---------------------------------------------------------------- what the player sees

    public bool Visible(GameObject o)
    {
        if (!o.activeInHierarchy)
            return false;
        Vector3 p = o.transform.position;
        // Positions beyond 5.5 in x or 9.7 in y, either way, count as off screen.
        if (Math.Abs(p.x) > 5.5f || Math.Abs(p.y) > 9.7f)
            return false;
        // The object and each of its ancestors are checked; any one that fails hides the object.
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            // An animated panel counts as shown only while its Animator's last trigger is one of
            // the triggers listed for it.
            if (game.animatedPanels.TryGetValue(t.gameObject, out string[] up) && !up.Contains(t.GetComponent<Animator>().lastTrigger))
                return false;
            // These objects show only once the parent's Animator has last received the given
            // trigger.
            if (game.shownOnlyAfter.TryGetValue(t.gameObject, out string trigger) && t.parent.GetComponent<Animator>().lastTrigger != trigger)
                return false;
            // These objects show only while the sprite id found by Look matches the stored one.
            if (game.shownWithLook.TryGetValue(t.gameObject, out int look) && Look(t.gameObject) != look)
                return false;
        }
        return true;
    }

    public string Show()
    {
        StringBuilder show = new StringBuilder();
        // While the intro is visible and not fully faded out, nothing else is reported.
        if (Visible(game.introScreen) && game.introScreen.GetComponent<tk2dSprite>().color.a > 0f)
            return "screen: intro";

        // Whether the round view is visible decides between the round line and the menu line, and
        // whether the timer, hand, stones and rows are listed.
        bool round = Visible(game.roundView);
        show.AppendLine("screen: " + (round
            ? "round " + LevelControllerScript.currentRound + " of 5" + (game.levels.isDaily ? " (daily challenge)" : string.Empty)
            : "menu, " + menuScreens[MainMenuControlScript.currScreen + 2]));

        // The visible animated panels come first, then the four fixed panels in that order.
        List<string> panels = game.animatedPanels.Keys.Where(Visible).Select(p => p.name).ToList();
        panels.AddRange(new[] { game.hintsPanel, game.askPanel, game.creditPanel, game.alphaScreen }.Where(Visible).Select(p => p.name));
        if (panels.Count > 0)
            show.AppendLine("panels: " + string.Join(", ", panels));

        show.Append("hints: " + game.hintCount.text + "   stars: " + game.starCount.text);
        if (round)
            show.Append("   timer: " + game.timer.text);
        // The invariant "0.0" format always prints the speed with a dot, for example x1.0.
        show.AppendLine("   speed: x" + Time.timeScale.ToString("0.0", CultureInfo.InvariantCulture)
            + "   sound: " + (Look(game.soundButton) == 57 ? "on" : "off") + "   music: " + (Look(game.musicButton) == 55 ? "on" : "off"));

        foreach (GameObject o in game.scene.gameObjects)
        {
            tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
            // Skips empty and near-transparent texts (alpha at most 0.01), hidden ones, round
            // items listed later, and the three counters already printed above.
            if (text == null || text.text.Length == 0 || text.color.a <= 0.01f || !Visible(o) || InRound(o)
                || text == game.hintCount || text == game.starCount || text == game.timer)
                continue;
            // A button's only text goes by the button's name, the name a player taps.
            Transform parent = o.transform.parent;
            // Only the parent's direct children are counted, and a label needs exactly one text
            // among them.
            bool label = parent != null && parent.GetComponent<tk2dUIItem>() != null && parent.Cast<Transform>().Count(c => c.GetComponent<tk2dTextMesh>() != null) == 1;
            string name = label ? parent.name : o.name;
            // Text past maxChars is dropped, and line breaks become " / " so each entry stays on
            // one line.
            string shown = text.text.Length > text.maxChars ? text.text.Substring(0, text.maxChars) : text.text;
            show.AppendLine("  " + name + ": " + shown.Replace("\n", " / "));
        }

        // Greyed-out buttons, which do nothing, are marked (off); faint ones (dim).
        IEnumerable<GameObject> buttons = game.scene.gameObjects.Where(o => o.GetComponent<tk2dUIItem>() != null && Visible(o) && !InRound(o));
        show.AppendLine("buttons: " + string.Join(" ", buttons.Select(o => o.name
            + (o.GetComponent<tk2dUIItem>().isUsable ? string.Empty : "(off)") + (Dim(o) ? "(dim)" : string.Empty))));

        // The menu hand is reported only after its Animator's last trigger was "Start".
        if (Visible(game.menuHand) && game.menuHand.GetComponent<Animator>().lastTrigger == "Start")
            show.AppendLine("hand: points at " + PointedAt(game.menuHand));
        if (round)
        {
            if (GameControllerScript.Instance.tutorial && Visible(game.hand))
                show.AppendLine("hand: " + (PointedAt(game.hand) is string target ? "points at " + target : "resting"));
            // Only stones within 0.3 units of their starter position are listed, those still in
            // the tray; placed stones appear in the rows.
            show.AppendLine("stones: " + string.Join(" ", game.stones.Where(s => Visible(s.gameObject)
                && Vector2.Distance(s.transform.position, s.starterPosition.position) < 0.3f).Select(s => s.name + "=" + Letter(s.gameObject))));
            // The row lengths come from ButtonMovingScript's arrays, which StartRound sizes to
            // each row's cells.
            show.AppendLine("row 1: " + Row(game.firstRow, ButtonMovingScript.FIRST.Length));
            if (ButtonMovingScript.SECOND.Length > 0)
                show.AppendLine("row 2: " + Row(game.secondRow, ButtonMovingScript.SECOND.Length));
        }
        // TrimEnd drops the last line break.
        return show.ToString().TrimEnd();
    }

    /// <summary>A button drawn faint, as the languages not chosen are.</summary>
    private static bool Dim(GameObject button)
    {
        tk2dSlicedSprite sprite = button.GetComponentInChildren<tk2dSlicedSprite>();
        // Without a sliced sprite a button is never dim; with one, an alpha below 0.5 counts as
        // dim.
        return sprite != null && sprite.color.a < 0.5f;
    }

    private static int Look(GameObject button)
    {
        // The sprite id of the first sliced sprite under the object, compared with the ids stored
        // in shownWithLook and for the sound and music states.
        return button.GetComponentInChildren<tk2dSlicedSprite>().spriteId;
    }

    private static string Letter(GameObject stone)
    {
        return stone.GetComponentInChildren<tk2dTextMesh>().text;
    }

    /// <summary>Stones, slots and letter copies: `show` lists them in the stones and rows lines.</summary>
    private bool InRound(GameObject o)
    {
        // Anything under a stone, a letter copy or a slot of either row belongs to the round.
        for (Transform t = o.transform; t != null; t = t.parent)
            if (t.GetComponent<ButtonControllerScript>() != null || t.GetComponent<InstantiatedLetterScript>() != null
                || game.firstRow.Contains(t.gameObject) || game.secondRow.Contains(t.gameObject))
                return true;
        return false;
    }

    /// <summary>Each slot of a row with the letter that sits on it, _ when empty.</summary>
    private string Row(GameObject[] slots, int cells)
    {
        // Only visible stones and letter copies can fill a slot.
        List<GameObject> letters = game.stones.Select(s => s.gameObject)
            .Concat(game.scene.gameObjects.Where(o => o.GetComponent<InstantiatedLetterScript>() != null)).Where(Visible).ToList();
        List<string> row = new List<string>();
        for (int i = 0; i < cells; i++)
        {
            // SetSlots hides the cell of a space in the name, so an inactive slot reads (space).
            if (!slots[i].activeInHierarchy)
            {
                row.Add("(space)");
                continue;
            }
            // The first letter within 0.35 units of the slot counts as sitting on it.
            GameObject on = letters.FirstOrDefault(l => Vector2.Distance(l.transform.position, slots[i].transform.position) < 0.35f);
            row.Add(slots[i].name + "=" + (on == null ? "_" : Letter(on)));
        }
        return string.Join(" ", row);
    }

    /// <summary>The button just above and right of the hand's finger, if one is near.</summary>
    private string PointedAt(GameObject hand)
    {
        // The finger is taken as 0.7 units right of and 0.8 units above the hand's position.
        Vector3 finger = hand.transform.position + new Vector3(0.7f, 0.8f, 0f);
        // Visible UI items are the candidates; stones count only while they are still in their
        // starter place.
        GameObject nearest = game.scene.gameObjects.Where(o => o.GetComponent<tk2dUIItem>() != null && Visible(o)
                && (o.GetComponent<ButtonControllerScript>() == null || o.GetComponent<ButtonControllerScript>().IsInStarter()))
            .OrderBy(o => Vector2.Distance(o.transform.position, finger)).FirstOrDefault();
        // The nearest candidate counts only within 1.5 units of the finger; otherwise null.
        return nearest != null && Vector2.Distance(nearest.transform.position, finger) < 1.5f ? nearest.name : null;
    }
}
