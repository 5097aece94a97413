// The example's start: registers the scenes, loads "Top" and turns typed commands into taps,
// flicks and passing time, one command a line until end of input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The commands that Execute understands, printed whenever a line does not parse.
    /// </summary>
    const string Usage = "commands: tap NAME | flick DX DY [SECONDS] | type NAME TEXT | wait SECONDS | show [NAME] | # comment";

    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("Top");
        PlayerLoop.Frame();
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Execute(string line)
    {
        // Empty entries are dropped, so runs of spaces count as one. A blank line yields no words,
        // which the switch sends to default and so to the usage line.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && words[0].StartsWith("#")) return;
        // Numbers are read in the invariant culture, so "0.5" parses with a dot whatever the
        // machine's locale. A bad number throws FormatException, which is answered with the usage
        // line.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "tap" when words.Length == 2: Tap(words[1]); break;
                // Without SECONDS a flick lasts 0.5 s: "flick 0 300" drags 300 up from the centre
                // and holds for half a second.
                case "flick" when words.Length == 3 || words.Length == 4: Flick(new Vector2(Number(1), Number(2)), words.Length == 4 ? Number(3) : 0.5f); break;
                // The text is the remaining words joined by single spaces. So "type UserName Ann
                // Lee" gives "Ann Lee", and a bare "type UserName" sets an empty text.
                case "type" when words.Length >= 2: Type(words[1], string.Join(" ", words.Skip(2))); break;
                case "wait" when words.Length == 2: PlayerLoop.Run(Number(1)); break;
                // A name may contain spaces, as in "show Main Camera"; without a name the whole
                // active scene is printed.
                case "show": Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null); break;
                default: Console.WriteLine(Usage); break;
            }
        }
        catch (FormatException)
        {
            Console.WriteLine(Usage);
        }
        catch (Exception e)
        {
            // Any other failure is printed in full, and the read loop in Main goes on with the
            // next line.
            Console.WriteLine(e);
        }
    }

    // On screen: the anchoredPositions summed up the RectTransform parents lie within the 800 x 1280 screen.
    static bool OnScreen(Transform t)
    {
        var p = Vector2.zero;
        // Summing stops at the first parent that is not a RectTransform. Example: Collection sits
        // at (-150, 0) in HideMenu at (0, 2000) on the Canvas at (0, 0). The sum is (-150, 2000),
        // beyond half the height, so it counts as off screen.
        for (; t is RectTransform rect; t = t.parent) p += rect.anchoredPosition;
        return Math.Abs(p.x) <= Screen.width / 2 && Math.Abs(p.y) <= Screen.height / 2;
    }

    static void Tap(string name)
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine($"no button {name} here");
        else if (!button.interactable) Console.WriteLine($"{name} is not interactable");
        else if (!OnScreen(button.transform)) Console.WriteLine($"{name} is off screen");
        else
        {
            // The click belongs to a frame, which then runs.
            button.onClick.Invoke();
            PlayerLoop.Frame();
        }
    }

    static void Flick(Vector2 delta, float seconds)
    {
        // Whichever pointer-down component comes first in AllObjects order gets the flick; no
        // position is hit-tested.
        var pad = PlayerLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<IPointerDownHandler>().FirstOrDefault();
        if (pad == null)
        {
            Console.WriteLine("nothing here takes a flick");
            return;
        }
        var centre = new Vector2(Screen.width / 2, Screen.height / 2);
        // The press goes to the screen centre and a single drag jumps to centre + delta. Time then
        // runs for the hold before the release. The drag and the release are sent only if the same
        // component also handles them.
        pad.OnPointerDown(new PointerEventData { position = centre });
        (pad as IDragHandler)?.OnDrag(new PointerEventData { position = centre + delta });
        PlayerLoop.Run(seconds);
        (pad as IPointerUpHandler)?.OnPointerUp(new PointerEventData { position = centre + delta });
    }

    static void Type(string name, string text)
    {
        var field = GameObject.Find(name)?.GetComponent<InputField>();
        if (field == null) Console.WriteLine($"no input field {name} here");
        else field.text = text;
    }

    static void Show(string name)
    {
        var roots = name == null ? SceneManager.GetActiveScene().GetRootGameObjects() : new[] { GameObject.Find(name) };
        if (roots.FirstOrDefault() == null) Console.WriteLine($"nothing named {name} here");
        else if (name == null) Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var root in roots.Where(r => r != null)) Print(root.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        // An inactive object, or one with any hideFlags such as the tween driver, is skipped with
        // its whole subtree, so the switched-off ResetPanel never prints.
        if (!go.activeSelf || go.hideFlags != HideFlags.None) return;
        // UI objects show their anchoredPosition, others their world position.
        var line = new string(' ', 2 * depth) + go.name + " " + (t is RectTransform rect ? rect.anchoredPosition.ToString() : t.position.ToString());
        // A Text wins over an InputField on the same object.
        var text = go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
        if (text != null) line += $" \"{text}\"";
        var button = go.GetComponent<Button>();
        if (button != null && !OnScreen(t)) line += " [off screen]";
        if (button != null && !button.interactable) line += " [not interactable]";
        Console.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1);
    }
}
