/*
 * Reads one typed command at a time, splits it into words and turns it into simulated input or
 * direct event-handler calls, then advances the engine by frames through Step, which lays out the
 * player's hand before each EngineLoop.Step. Two static fields carry state between commands:
 * pointedUnit lets a later point close the panel of the unit it left, and touchPosition lets lift
 * end the touch that touch or move started. Show prints the current scene from the game objects
 * and from the panels, buttons and labels that Scenes registered, and Press only reaches buttons
 * in that same list.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns typed lines into what the engine would pass the scripts: the mouse, the keyboard, the touch
/// screen and the event system's pointer and drag events; and prints what the screen would show.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Printed for an unknown verb and for an empty or blank line; each verb is followed by the
    /// arguments Run reads for it.
    /// </summary>
    public const string Help = "Commands: click X Y | point X Y | drag CARD X Y | touch X Y SECONDS | move X Y | lift"
        + " | space | press BUTTON | wait SECONDS | show | quit";

    /// <summary>
    /// The unit the last point command landed on, or null; PointAt compares the new unit with it to
    /// decide whether to close one stats panel and open another. It is static and nothing in Run
    /// resets it, so it carries over between commands.
    /// </summary>
    static Unit pointedUnit;
    /// <summary>
    /// Set by touch and move and reused by lift, which takes no coordinates; if lift comes before
    /// any touch it ends a touch at (0, 0).
    /// </summary>
    static Vector2 touchPosition;

    public static bool Run(string line, TextWriter output)
    {
        // RemoveEmptyEntries keeps repeated spaces from producing empty words, so an empty or
        // blank line yields no words and the switch falls to the default case.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Arguments are indexed directly, so a missing one throws IndexOutOfRangeException and
        // text that is not a number throws FormatException, both out of Run.
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                // The mouse is moved before the press, and one frame runs so scripts that poll
                // Input see the press at that position.
                Input.SetMousePosition(Point(words, 1));
                Input.PressMouse();
                Step();
                break;
            case "point":
                PointAt(Point(words, 1));
                break;
            case "drag":
                // The card argument is the child index in the player's hand, the same number Show
                // prints after "Card"; the target x and y are words 2 and 3.
                Drag(int.Parse(words[1]), Point(words, 2), output);
                break;
            case "touch":
                touchPosition = Point(words, 1);
                // Began is shown for exactly one frame, then the touch stays Stationary for the
                // held time, so scripts see one start followed by a hold; for "touch 1 2 0.9"
                // SECONDS is words[3], 0.9.
                Input.SetTouch(touchPosition, TouchPhase.Began);
                Step();
                Input.SetTouch(touchPosition, TouchPhase.Stationary);
                Wait(Number(words[3]));
                break;
            case "move":
                touchPosition = Point(words, 1);
                // Moved lasts one frame, then the touch goes back to Stationary so it stays held
                // at the new place until lift.
                Input.SetTouch(touchPosition, TouchPhase.Moved);
                Step();
                Input.SetTouch(touchPosition, TouchPhase.Stationary);
                break;
            case "lift":
                // Ended is shown for one frame at the last touch position, then the touch list is
                // emptied and another frame runs, so scripts see the end once and then no touch at
                // all.
                Input.SetTouch(touchPosition, TouchPhase.Ended);
                Step();
                Input.ClearTouches();
                Step();
                break;
            case "space":
                Input.PressKey(KeyCode.Space);
                Step();
                break;
            case "press":
                Press(words[1], output);
                break;
            case "wait":
                Wait(Number(words[1]));
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                // Returns at once, so the first-frame step below does not run.
                return false;
            default:
                output.WriteLine(Help);
                break;
        }
        // A loaded scene runs its first frame before the player sees or touches it.
        if (EngineLoop.firstFrameDue)
        {
            Step();
        }
        // Reading continues unless a script asked to quit during the frames this command ran.
        return !EngineLoop.quitRequested;
    }

    static float Number(string word)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the current culture is.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static Vector2 Point(string[] words, int at)
    {
        // Reads two consecutive words starting at index at; "click 1 -2" gives (1, -2).
        return new Vector2(Number(words[at]), Number(words[at + 1]));
    }

    /// <summary>
    /// One frame, after laying out the player's hand as the hand's layout group would.
    /// </summary>
    static void Step()
    {
        // Looked up every frame because scenes are rebuilt; outside a level there is no card
        // system and only the frame runs.
        CardSystemScript cardSystem = Object.FindObjectOfType<CardSystemScript>();
        if (cardSystem != null)
        {
            for (int i = 0; i < cardSystem.playerHandUI.childCount; i++)
            {
                // Hand cards sit at local x = 1.5 * i - 3, so five cards land at -3, -1.5, 0, 1.5
                // and 3. The layout runs before the frame, so cards added or removed in the
                // previous frame are placed before scripts read them.
                cardSystem.playerHandUI.GetChild(i).localPosition = new Vector3(i * 1.5f - 3f, 0, 0);
            }
        }
        EngineLoop.Step();
    }

    static void Wait(float seconds)
    {
        // Runs frames until the accumulated frame steps reach the time asked for; zero or negative
        // seconds run no frame. With a frame step of 0.25, "wait 0.6" runs three frames, at 0,
        // 0.25 and 0.5.
        for (float waited = 0; waited < seconds; waited += EngineLoop.frameStep)
        {
            Step();
        }
    }

    /// <summary>
    /// Moves the pointer; on a unit the scene's event trigger opens the stats panel, and leaving a
    /// unit closes it.
    /// </summary>
    static void PointAt(Vector2 point)
    {
        // The pointer moves and a frame runs first so hover scripts react, then the Obstacle layer
        // at the point is tested; buildings are on that layer too, so they count as units here.
        Input.SetMousePosition(point);
        Step();
        Collider2D hit = Physics2D.OverlapPoint(point, LayerMask.GetMask("Obstacle"));
        Unit unit = hit != null ? hit.GetComponent<Unit>() : null;
        GameManager gm = Object.FindObjectOfType<GameManager>();
        // Acts only when the unit under the pointer changed, so pointing at the same unit twice
        // does not toggle its panel off again.
        if (gm != null && unit != pointedUnit)
        {
            Unit left = pointedUnit;
            if (left != null)
            {
                // The panel of the unit left behind is removed before the new one is toggled, so
                // moving straight from one unit to another switches panels.
                EngineLoop.Execute<GameManager>(gm.gameObject, manager => manager.RemoveFullUnitPanel(left));
            }
            if (unit != null)
            {
                EngineLoop.Execute<GameManager>(gm.gameObject, manager => manager.ToggleStatsPanel(unit));
            }
        }
        // Updated even when there is no GameManager, so outside a level it follows the hit but
        // opens nothing.
        pointedUnit = unit;
    }

    /// <summary>
    /// Drags the hand's card at the given place to a point, as the event system would: the pointer
    /// starts over the hand zone and leaves it, with the card as pointerDrag, unless the point is in it.
    /// </summary>
    static void Drag(int index, Vector2 target, TextWriter output)
    {
        // Outside a level FindObjectOfType returns null and reading playerHandUI throws
        // NullReferenceException.
        Transform hand = Object.FindObjectOfType<CardSystemScript>().playerHandUI;
        // Checked against the hand as it is now; with three cards, index 3 is refused with a
        // message and no event is sent.
        if (index < 0 || index >= hand.childCount)
        {
            output.WriteLine("There is no card " + index + " in the hand.");
            return;
        }
        GameObject card = hand.GetChild(index).gameObject;
        // One event object is shared by every call below, with the card as pointerDrag, so each
        // handler sees the same drag and the same last position.
        PointerEventData data = new PointerEventData();
        data.pointerDrag = card;
        data.position = card.transform.position;
        Input.SetMousePosition(data.position);
        // The hand zone is entered before the drag begins, so it knows the pointer is over it when
        // the card is lifted; a frame then runs at the starting point.
        EngineLoop.Execute<IPointerEnterHandler>(hand.gameObject, zone => zone.OnPointerEnter(data));
        EngineLoop.Execute<IBeginDragHandler>(card, handler => handler.OnBeginDrag(data));
        Step();
        data.position = target;
        Input.SetMousePosition(target);
        // Leaving is reported only when the target is more than one unit above the hand. With the
        // hand at y -6, a target of (0, 0) leaves the zone and (0, -5.5) does not.
        if (target.y > hand.position.y + 1f)
        {
            EngineLoop.Execute<IPointerExitHandler>(hand.gameObject, zone => zone.OnPointerExit(data));
        }
        // The card is dragged to the target and a frame runs, then the drop goes through the
        // end-drag handlers with the position still at the target.
        EngineLoop.Execute<IDragHandler>(card, handler => handler.OnDrag(data));
        Step();
        EngineLoop.Execute<IEndDragHandler>(card, handler => handler.OnEndDrag(data));
        Step();
    }

    static void Press(string name, TextWriter output)
    {
        // Only buttons registered by the current scene and active in the hierarchy are found; null
        // entries are skipped, and when two match, the first registered wins.
        Button button = Scenes.buttons.FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy && b.name == name);
        if (button == null)
        {
            output.WriteLine("There is no button " + name + " on the screen.");
        }
        else if (!button.interactable)
        {
            // A visible but non-interactable button is reported and not pressed, just as Show
            // marks it "(off)".
            output.WriteLine(name + " is not interactable.");
        }
        else
        {
            // The click listeners run through EngineLoop.Execute on the button's object, then one
            // frame lets the results show.
            EngineLoop.Execute<Button>(button.gameObject, pressed => pressed.onClick.Invoke());
            Step();
        }
    }

    static void Show(TextWriter output)
    {
        // The scene is marked paused when the time scale is zero.
        output.WriteLine("Scene " + SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? " (paused)" : ""));
        GameManager gm = Object.FindObjectOfType<GameManager>();
        if (gm != null)
        {
            // A playerTurn of 1 is the player's turn; any other value is printed as the
            // computer's.
            output.WriteLine("Turn " + gm.currentTurn + ": " + (gm.playerTurn == 1 ? "your turn" : "the computer's turn"));
            // Units are sorted by player, then by x, and the codes and the detail lines below
            // follow that order.
            Unit[] units = Object.FindObjectsOfType<Unit>().OrderBy(u => u.playerNumber).ThenBy(u => u.transform.position.x).ToArray();
            string[] codes = new string[units.Length];
            for (int i = 0; i < units.Length; i++)
            {
                // Buildings are RB for player 1 and BB otherwise; other units are r or b followed
                // by their index in the sorted array, so the third unit in that order, if it
                // belongs to player 2, is b2. Buildings take indices too, so unit numbers can
                // skip.
                codes[i] = units[i].isBuilding ? (units[i].playerNumber == 1 ? "RB" : "BB") : (units[i].playerNumber == 1 ? "r" : "b") + i;
            }
            // Column headers -3 to 3, each padded to four characters after a five-character margin
            // that matches the row labels.
            output.WriteLine("     " + string.Concat(Enumerable.Range(-3, 7).Select(x => x.ToString().PadLeft(4))));
            // Rows run from y 4 down to -4, one beyond the tiles on each side, so the buildings at
            // y 4 and -4 appear.
            for (int y = 4; y >= -4; y--)
            {
                StringBuilder row = new StringBuilder(y.ToString().PadLeft(5));
                for (int x = -3; x <= 3; x++)
                {
                    // A unit matches a cell when its position rounds to it; if two share a cell,
                    // the one earlier in sorted order is drawn.
                    int at = System.Array.FindIndex(units, u => Mathf.RoundToInt(u.transform.position.x) == x && Mathf.RoundToInt(u.transform.position.y) == y);
                    Collider2D tile = Physics2D.OverlapPoint(new Vector2(x, y), LayerMask.GetMask("Tiles"));
                    // A tile counts as lit when its animator's highlightAnimation integer is 1.
                    bool lit = tile != null && tile.GetComponent<Tile>().tileAnimator.GetInteger("highlightAnimation") == 1;
                    // A unit's code, with * when its tile is lit; otherwise * for a lit tile, .
                    // for a plain one, and blank where there is no tile, as in the building rows.
                    row.Append((at >= 0 ? codes[at] + (lit ? "*" : "") : tile == null ? "" : lit ? "*" : ".").PadLeft(4));
                }
                output.WriteLine(row);
            }
            for (int i = 0; i < units.Length; i++)
            {
                Unit unit = units[i];
                // Health and attack come from the texts on the unit's labels, so they show what
                // the player would see.
                output.WriteLine(codes[i] + " " + unit.unitName + " at " + unit.transform.position + ": health " + unit.healthText.text
                    + ", attack " + unit.attackText.text + (unit.selected ? ", selected" : "") + (unit.weaponIcon.activeSelf ? ", in range" : "")
                    + (unit.hasMoved ? ", moved" : "") + (unit.isStuned ? ", stunned" : ""));
            }
            Transform hand = Object.FindObjectOfType<CardSystemScript>().playerHandUI;
            // The numbers printed here are the indices drag takes.
            for (int i = 0; i < hand.childCount; i++)
            {
                CardDisplay card = hand.GetChild(i).GetComponent<CardDisplay>();
                output.WriteLine("Card " + i + ": " + card.nameText.text + ", cost " + card.manaCostText.text
                    + (card.attackText != null ? ", attack " + card.attackText.text + ", health " + card.healthText.text : "")
                    + (card.GetComponent<DraggableCard>().enabled ? "" : ", disabled"));
            }
            // Only the number of cards in the computer's hand is shown, not the cards.
            output.WriteLine("The computer holds " + Object.FindObjectOfType<AICardSystemScript>().aiHandUI.childCount + " cards.");
        }
        // Every active registered label, with its line breaks turned into spaces so each stays on
        // one line.
        foreach (Text label in Scenes.labels.Where(l => l != null && l.gameObject.activeInHierarchy))
        {
            output.WriteLine(label.name + ": " + label.text.Replace("\n", " "));
        }
        output.WriteLine("Open: " + string.Join(", ", Scenes.panels.Where(p => p != null && p.activeInHierarchy).Select(p => p.name)));
        // These names are what press accepts; (off) marks a button that press would refuse.
        output.WriteLine("Buttons: " + string.Join(", ", Scenes.buttons.Where(b => b != null && b.gameObject.activeInHierarchy)
            .Select(b => b.name + (b.interactable ? "" : " (off)"))));
    }
}
