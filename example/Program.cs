/*
 * Runs a text script against the game. The scene is built and one frame runs, then each line from
 * standard input becomes one engine action until input ends or a line reads quit, and Player.Quit
 * follows. Command picks the action by its first word, while Click, Find and Number turn the other
 * words into a method, an active object or a float. Most actions end with one Player.Frame, so a
 * line's effect is processed before the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the scene and runs the engine loop on commands read from standard input, one a
// line (see README): click, slide, press, move, release, wait, look, quit.
Scene.Build();
Player.Frame();
string line;
// Trim lets ' quit ' end the script too. End of input (null) ends it the same way, and Quit runs
// in both cases.
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines, and lines whose first word starts with #, are skipped without a frame.
    if (words.Length == 0 || words[0].StartsWith("#"))
    {
        continue;
    }
    // A missing word, an unparsable number or any engine exception prints one '? line: message'
    // and the loop goes on.
    try
    {
        Command(words);
    }
    catch (Exception e)
    {
        Console.WriteLine("? " + line.Trim() + ": " + e.Message);
    }
}
Player.Quit();

static void Command(string[] words)
{
    switch (words[0])
    {
        case "click":
            Click(words[1], words.Length > 2 ? words[2] : null);
            Player.Frame();
            break;
        case "slide":
            var sliding = Find(words[1]);
            var slider = sliding?.GetComponent<Slider>();
            if (slider == null)
            {
                // Find has already printed when the object is missing, so only an object without a
                // Slider prints here. Neither case runs a frame.
                if (sliding != null)
                {
                    Console.WriteLine("? no slider on " + words[1]);
                }
                return;
            }
            // This goes through the Slider's setter, so onValueChanged handlers run only when the
            // number differs from the current value.
            slider.value = Number(words[2]);
            Player.Frame();
            break;
        case "press":
            Player.PointerDown(new Vector2(Number(words[1]), Number(words[2])));
            Player.Frame();
            break;
        case "move":
            Player.PointerMove(new Vector2(Number(words[1]), Number(words[2])));
            Player.Frame();
            break;
        case "release":
            Player.PointerUp();
            Player.Frame();
            break;
        case "wait":
            Player.Run(Number(words[1]));
            break;
        case "look":
            // With a name, only that object, or nothing if Find misses. Without one, every
            // Transform that has no parent counts as a root.
            var roots = words.Length > 1 ? new[] { Find(words[1]) } : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToArray();
            foreach (var root in roots.Where(root => root != null))
            {
                Look(root.transform, 0);
            }
            break;
        default:
            Console.WriteLine("? no command " + words[0]);
            break;
    }
}

// A button press: the public method of that name on the object or one of its components.
static void Click(string target, string argument)
{
    // The method name follows the last dot, so 'A.B.Go' finds object 'A.B' and method Go. A target
    // with no dot, or a leading dot, returns silently.
    int dot = target.LastIndexOf('.');
    var go = dot > 0 ? Find(target.Substring(0, dot)) : null;
    if (go == null)
    {
        return;
    }
    string name = target.Substring(dot + 1);
    int count = argument == null ? 0 : 1;
    // The GameObject is tried first, then its components in order. The first one with a public
    // method of that name and parameter count (zero, or one with an argument) is called.
    foreach (var owner in new object[] { go }.Concat(go.GetComponents<Component>()))
    {
        var method = owner.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
        if (method != null)
        {
            // The text is converted to the parameter's type with the invariant culture, so '0.5'
            // reads the same on every machine.
            var args = count == 0 ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                method.Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception inside the called method is only logged, and the click still gets
                // its frame.
                Debug.LogError(e.InnerException);
            }
            return;
        }
    }
    Console.WriteLine("? no method " + name + " on " + go.name);
}

static GameObject Find(string name)
{
    var go = GameObject.Find(name);
    if (go == null)
    {
        Console.WriteLine("? no active object " + name);
    }
    return go;
}

static float Number(string word)
{
    return float.Parse(word, CultureInfo.InvariantCulture);
}

// One line an active object, indented by depth: name, position and what shows.
static void Look(Transform transform, int depth)
{
    var go = transform.gameObject;
    var shows = "";
    var text = go.GetComponent<TextMeshProUGUI>();
    var image = go.GetComponent<Image>();
    var sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? image?.sprite;
    var slider = go.GetComponent<Slider>();
    var button = go.GetComponent<Button>();
    shows += text != null ? " \"" + text.text + "\"" : "";
    shows += sprite != null ? " sprite " + sprite.name : "";
    // '0.##' drops trailing zeros: 1 prints as 1 and 0.333 as 0.33.
    shows += image != null ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "";
    shows += slider != null ? " value " + slider.value.ToString(CultureInfo.InvariantCulture) : "";
    shows += button != null && !button.interactable ? " not interactable" : "";
    Console.WriteLine(new string(' ', depth * 2) + go.name + " " + (Vector2)transform.position + shows);
    for (int i = 0; i < transform.childCount; i++)
    {
        // An inactive child and everything below it are left out.
        if (transform.GetChild(i).gameObject.activeSelf)
        {
            Look(transform.GetChild(i), depth + 1);
        }
    }
}
