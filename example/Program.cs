// The start: does the Unity player's part. It fills the build list with the game's scenes, loads the main menu
// and carries out typed commands until the input ends or the game quits. The log (Debug.Log) goes to standard error.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Start runs before the first read, so the main menu exists when the first command arrives;
    /// each command's printed result then goes to standard output.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        // quit is checked before each read, so after Application.Quit no further line is read,
        // even if input remains.
        while (!UnityPlayer.quit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    public static void Start()
    {
        Scenes.Register();
        // Index 1 is the MainMenu entry that Scenes.Register has just put in the build list, so
        // Register must run first.
        UnityPlayer.Load(1);
    }

    // Carries out one command line and returns what it prints.
    public static string Run(string line)
    {
        // Only spaces separate words and empty entries are dropped, so "  show  " works, but a tab
        // stays inside a word.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A blank line gives no words, so FirstOrDefault yields null and nothing is printed.
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                case "click":
                    // Every word after the method name becomes one argument, in order, and one
                    // frame runs after the call.
                    Click(words[1], words[2], words.Skip(3).ToArray());
                    UnityPlayer.Frame();
                    return "";
                case "key":
                    UnityPlayer.Frame(Enum.Parse<KeyCode>(words[1]));
                    return "";
                case "frames":
                    // Stops early once the game quits. A count of 0 or less runs no frames, and a
                    // non-number makes int.Parse throw, which the general catch reports.
                    for (int i = int.Parse(words[1]); i > 0 && !UnityPlayer.quit; i--)
                        UnityPlayer.Frame();
                    return "";
                case "enter":
                    UnityPlayer.Enter(Named(words[1]), Named(words[2]));
                    return "";
                case "exit":
                    UnityPlayer.Exit(Named(words[1]), Named(words[2]));
                    return "";
                case "hit":
                    UnityPlayer.Hit(Named(words[1]), Named(words[2]));
                    return "";
                case "show":
                    return Show();
                default:
                    return "error: unknown command " + words[0] + "\n";
            }
        }
        catch (IndexOutOfRangeException)
        {
            // Reached when words[1] or words[2] is absent, as in "enter Player1" alone. words[0]
            // exists here because an empty line has already returned.
            return "error: " + words[0] + " needs more words\n";
        }
        catch (Exception e)
        {
            // Any other failure, from parsing or from the called game code, becomes one error line
            // instead of ending the program.
            return "error: " + e.Message + "\n";
        }
    }

    // Calls a public method of the first active component of that type, as a UI button would.
    static void Click(string type, string method, string[] args)
    {
        // The short class name must match exactly, and objects are searched in UnityPlayer.objects
        // order, so with two active matches the earlier one is used. Each object's Transform is
        // part of the search.
        var target = UnityPlayer.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == type) ?? throw new Exception("no active " + type);
        // GetMethod by name alone throws AmbiguousMatchException for an overloaded name, and that
        // is reported like any other error.
        var m = target.GetType().GetMethod(method) ?? throw new Exception(type + " has no public method " + method);
        var parameters = m.GetParameters();
        // Parameters with default values still need a word each, because the counts must be equal.
        if (parameters.Length != args.Length)
            throw new Exception(method + " takes " + parameters.Length + " arguments");
        UnityPlayer.Call(target, m, parameters.Select((p, i) => Argument(p.ParameterType, args[i])).ToArray());
    }

    static object Argument(Type type, string word)
    {
        // Objects are given by name. A GameObject is looked up through Named, and a component
        // parameter takes the first component of that type on the named object.
        if (type == typeof(GameObject))
            return Named(word);
        if (typeof(Component).IsAssignableFrom(type))
            return Named(word).GetComponent(type) ?? throw new Exception(word + " has no " + type.Name);
        // Everything else goes through Convert.ChangeType with the invariant culture, so "0.5"
        // gives 0.5 for a float parameter whatever the machine's locale.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Inactive objects are found too, unlike GameObject.Find, so enter, exit or hit can name a
    /// hidden object.
    /// </summary>
    static GameObject Named(string name) =>
        UnityPlayer.objects.FirstOrDefault(o => o.name == name) ?? throw new Exception("no object " + name);

    static string Show()
    {
        // The first line is the current scene's name from the build list.
        var screen = new StringBuilder(Application.loadedLevelName + "\n");
        foreach (var o in UnityPlayer.objects.Where(o => o.activeInHierarchy))
        {
            screen.Append("  " + o.name);
            // An object's line reads, for example, "  Speed (12, 5, 1)" for the speed bar in
            // CarSelection. A Text adds its string in quotes, and an Image adds its sprite name in
            // brackets.
            if (o.GetComponent<Text>() is Text text)
                screen.Append(" \"" + text.text + "\"");
            if (o.GetComponent<Image>()?.sprite is Sprite sprite)
                screen.Append(" [" + sprite.name + "]");
            if (o.transform is RectTransform rect)
                screen.Append(" " + rect.localScale);
            screen.Append('\n');
        }
        return screen.ToString();
    }
}
