// The start: loads the scene and runs the game's frames on commands typed on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Parsing and printing use the invariant culture, so "0.5" reads the same whatever the host's
    /// locale is.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Load()
    {
        Engine.RegisterScene(0, Scene.Build);
        Engine.LoadScene(0);
    }

    public static void Main()
    {
        Load();
        string line;
        // Execute does all the work, so the loop body is empty; the loop stops when standard input
        // ends or when Execute returns false for quit.
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) { }
    }

    /// <summary>
    /// Active objects sort first, so an active match beats an inactive one of the same name. With
    /// activeOnly set, the result is null when no match is active.
    /// </summary>
    static GameObject Find(string name, bool activeOnly) => Engine.Objects
        .Where(o => o.name == name && (o.activeInHierarchy || !activeOnly))
        .OrderByDescending(o => o.activeInHierarchy).FirstOrDefault();

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Carries out one command line; false once the player quits.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Splits into at most three words, and the last keeps its inner spaces: "click Play Go 2"
        // gives click, Play and "Go 2", which Click then splits into a method name and an
        // argument.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        float F(int i) => float.Parse(w[i], Inv);
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); break;
                case "press": Engine.Press(F(1), F(2)); break;
                case "move": Engine.Move(F(1), F(2)); break;
                case "release": Engine.Release(); break;
                case "axis": Engine.SetAxis(w[1], F(2)); break;
                case "click": Click(Find(w[1], true) ?? throw new ArgumentException("no active object " + w[1]), w[2].Split(' ', 2), output); break;
                case "set": Set(Find(w[1], true) ?? throw new ArgumentException("no active object " + w[1]), w.Length > 2 ? w[2] : ""); break;
                case "show":
                    foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
                        if (o.GetComponent<Text>() is Text t && t.enabled) output.WriteLine(PathOf(o.transform) + ": " + t.text);
                    break;
                case "get":
                    string[] member = w[2].Split('.', 2);
                    // This also finds inactive objects. w[2] must be Type.member, where Type is
                    // matched against the component's class name; without a dot, member[1] is out
                    // of range, and the catch below reports that.
                    Component comp = Find(w[1], false)?.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == member[0]);
                    if (comp == null) throw new ArgumentException("no component " + w[2]);
                    const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    // A field with a non-null value wins over a property of the same name. If
                    // neither is found, the value is null, which prints as an empty line.
                    object value = comp.GetType().GetField(member[1], any)?.GetValue(comp) ?? comp.GetType().GetProperty(member[1], any)?.GetValue(comp);
                    output.WriteLine(Convert.ToString(value, Inv));
                    break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Bad input is printed as "? " and the message, and the loop goes on; this covers a
            // missing word, an unknown name or a number that won't parse. Any other exception
            // leaves Execute.
            output.WriteLine("? " + e.Message);
        }
        return true;
    }

    static void Click(GameObject target, string[] call, TextWriter output)
    {
        bool found = false;
        foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
        {
            // call holds the method name and at most one argument, so only methods with no
            // parameter or one parameter can match. A matched parameter is converted from that
            // single argument.
            MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == call[0] && x.GetParameters().Length == call.Length - 1);
            if (m == null) continue;
            found = true;
            object[] args = m.GetParameters().Select(p => Convert.ChangeType(call[1], p.ParameterType, Inv)).ToArray();
            // An exception thrown by the method goes to standard error, and every other component
            // that has a matching method is still called.
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
        if (!found) output.WriteLine("? no " + call[0] + " on " + target.name);
    }

    static void Set(GameObject target, string value)
    {
        // The first of InputField, Slider and Toggle found decides how the text is read; a value
        // that won't parse throws a FormatException, which Execute reports.
        if (target.GetComponent<InputField>() is InputField field) field.text = value;
        else if (target.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, Inv);
        else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else throw new ArgumentException(target.name + " takes no value");
    }
}
