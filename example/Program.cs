// The host's part: runs frames and takes the host's input as commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Invariant culture keeps number parsing and printing on '.' as the decimal mark, whatever the
    /// machine's locale.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    /// <summary>
    /// Show leaves out every field and property declared on these engine base types, so only a
    /// script's own members are listed.
    /// </summary>
    static readonly Type[] engineBases = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

    public static void Main()
    {
        // The scene and all prefabs exist before the first command is read. The loop ends when the
        // game quits, input runs out, or a line says quit.
        Scene.Build();
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            // At most four words are split off, so the fourth keeps the rest of the line with its
            // spaces: "send Player Say hello there" gives "hello there" as words[3].
            string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // The trimmed line goes along so that type and show can take everything after their
            // four-letter command word.
            string result = Run(words, line.Trim());
            if (result != null) Console.WriteLine(result);
        }
    }

    // Runs one command and gives what it prints, if anything.
    public static string Run(string[] words, string line)
    {
        // A missing word comes back as null, and each command handles that null itself.
        string Arg(int i) { return words.Length > i ? words[i] : null; }
        switch (words[0])
        {
            case "frames":
                // With no number, one frame runs. "frames 10" runs ten, but stops early once the
                // game is quitting. A negative count runs none.
                int count = 1;
                if (Arg(1) != null && !int.TryParse(Arg(1), out count)) return "not a number: " + Arg(1);
                for (int i = 0; i < count && !Engine.Quitting; i++) Engine.Frame();
                return null;
            case "press": Input.Press(Arg(1)); return null;
            case "release": Input.Release(Arg(1)); return null;
            case "axis":
                if (!float.TryParse(Arg(2), NumberStyles.Float, Invariant, out float value)) return "not a number: " + Arg(2);
                Input.SetAxis(Arg(1), value);
                return null;
            case "screen":
                if (!int.TryParse(Arg(1), out int width)) return "not a number: " + Arg(1);
                if (!int.TryParse(Arg(2), out int height)) return "not a number: " + Arg(2);
                Screen.SetResolution(width, height, false);
                return null;
            case "play": return Play(Arg(1), Arg(2));
            case "goto": return GoTo(Arg(1));
            case "send": return Send(Arg(1), Arg(2), Arg(3));
            case "type":
                GameObject selected = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
                InputField field = selected ? selected.GetComponent<InputField>() : null;
                if (field == null) return "no input field is selected";
                // Substring(4) drops "type", so the field gets the rest of the line, spaces
                // included.
                field.text = line.Substring(4).Trim();
                return null;
            case "set": return Set(Arg(1), Arg(2), Arg(3));
            // Without an argument this prints the status line. With one, the name may contain
            // spaces.
            case "show": return Arg(1) == null ? Status() : Show(line.Substring(4).Trim());
        }
        return "unknown command: " + words[0];
    }

    // Any object by name, also an inactive one; an active one first.
    static GameObject Named(string name)
    {
        // OrderBy is stable, so among objects of the same activity the one first in Engine.objects
        // wins.
        return Engine.objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    /// <summary>
    /// Moves the player onto the nearest other active object that has the tag, and gives a message
    /// when there is none.
    /// </summary>
    static string GoTo(string tag)
    {
        GameObject player = Master.Instance ? Master.Instance.Player : null;
        if (player == null) return "no player yet";
        Collider own = player.GetComponent<Collider>();
        GameObject target = GameObject.FindGameObjectsWithTag(tag ?? "").Where(o => o != player)
            .OrderBy(o => Vector3.Distance(o.transform.position, player.transform.position)).FirstOrDefault();
        if (target == null) return "nothing tagged " + tag;
        Collider box = target.GetComponent<Collider>();
        Vector3 spot = target.transform.position + (box ? box.center : Vector3.zero);
        // A solid box puts the player's position on the top face, 0.001 above it. A trigger, or an
        // object without a collider, instead puts the player's own box center on the target's
        // center. For example, a pickup at (3,5,0) and a player box center of (0,0.5,0) give the
        // position (3,4.5,0).
        if (box && !box.isTrigger) spot.y += box.size.y / 2 + 0.001f;
        else spot -= own.center;
        player.transform.position = spot;
        // Clearing the velocity keeps any speed the player had from carrying over to the new spot.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        return null;
    }

    // What the Animator's controller does: moves it to a state.
    static string Play(string name, string state)
    {
        // Named also finds inactive objects, so their state can be set before they show.
        GameObject target = Named(name ?? "");
        if (target == null) return "no object named " + name;
        Animator animator = target.GetComponent<Animator>();
        if (animator == null) return name + " has no Animator";
        animator.Play(state);
        return null;
    }

    /// <summary>
    /// The first component that has the method decides the parameter type that arg is read as.
    /// SendMessage then calls the method on every script of the object that has it. Only active
    /// objects are found here.
    /// </summary>
    static string Send(string name, string method, string arg)
    {
        GameObject target = GameObject.Find(name ?? "");
        if (target == null) return "no active object named " + name;
        MethodInfo m = target.components.Select(c => Engine.FindMethod(c.GetType(), method ?? "")).FirstOrDefault(x => x != null);
        if (m == null) return name + " has no method " + method;
        ParameterInfo p = m.GetParameters().FirstOrDefault();
        object value = null;
        if (arg != null && p != null)
        {
            value = Convert(arg, p.ParameterType);
            if (value == null) return "cannot read " + arg + " as " + p.ParameterType.Name;
        }
        target.SendMessage(method, value);
        return null;
    }

    /// <summary>
    /// Null means the text could not be read, and callers report it so. A GameObject is looked up
    /// by name, and a name that is not found counts as unreadable. Enums take a member name or a
    /// number. Anything else goes through ChangeType, so "1.5" becomes a float 1.5.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(GameObject)) return Named(text);
        if (type.IsEnum) return Enum.TryParse(type, text, out object e) ? e : null;
        try { return System.Convert.ChangeType(text, type, Invariant); } catch (Exception) { return null; }
    }

    /// <summary>
    /// Only the first component with a public field of that name is changed. Missing text gives
    /// null and so "cannot read".
    /// </summary>
    static string Set(string name, string fieldName, string text)
    {
        GameObject target = Named(name ?? "");
        if (target == null) return "no object named " + name;
        foreach (Component c in target.components)
        {
            FieldInfo f = c.GetType().GetField(fieldName ?? "");
            if (f == null) continue;
            object value = text == null ? null : Convert(text, f.FieldType);
            if (value == null) return "cannot read " + text + " as " + f.FieldType.Name;
            f.SetValue(c, value);
            return null;
        }
        return name + " has no field " + fieldName;
    }

    /// <summary>
    /// Both singletons must exist, which they do only after frames have run. Everything is reported
    /// on one line, with the active children of the pause menu listed by name, or "none".
    /// </summary>
    static string Status()
    {
        Master master = Master.Instance;
        GameState s = GameState.Instance;
        if (master == null || s == null) return "not started: run some frames";
        string text = string.Format(Invariant, "state {0} score {1} seeds {2}/{3} sun {4}/{5} stars {6}/{7} petals {8} sunflowers {9} difficulty {10:F3}",
            master.CurrentState, s.Score, s.Seeds, s.TotalSeeds, s.Sun, s.TotalSun, s.Stars, s.TotalStars, s.Petals, s.Sunflowers, s.Difficulty);
        GameObject player = master.Player;
        // Any player object reaching this line needs a Rigidbody and a Bounce.
        if (player) text += string.Format(Invariant, " player {0} velocity {1} peak {2:F2}", player.transform.position, player.GetComponent<Rigidbody>().velocity, player.GetComponent<Bounce>().PeakHeight);
        string menus = PauseMenu.Instance ? string.Join(",", PauseMenu.Instance.transform.children.Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name)) : "";
        return text + string.Format(Invariant, " timescale {0} menus {1}", Time.timeScale, menus == "" ? "none" : menus);
    }

    /// <summary>
    /// Prints one line per component, Transform excepted, with its public fields and non-indexed
    /// properties. Animators add their ToString as well.
    /// </summary>
    static string Show(string name)
    {
        GameObject target = Named(name);
        if (target == null) return "no object named " + name;
        string text = string.Format(Invariant, "{0} position {1} active {2}", name, target.transform.position, target.activeInHierarchy);
        foreach (Component c in target.components)
        {
            if (c is Transform) continue;
            Type type = c.GetType();
            var values = type.GetFields().Where(f => !engineBases.Contains(f.DeclaringType)).Select(f => f.Name + "=" + Format(f.GetValue(c)))
                .Concat(type.GetProperties().Where(p => !engineBases.Contains(p.DeclaringType) && p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Format(p.GetValue(c))));
            if (c is Animator) values = values.Append(c.ToString());
            text += "\n  " + type.Name + " " + string.Join(" ", values);
        }
        return text;
    }

    static string Format(object value)
    {
        // Materials print their colours, not their name.
        if (value is Material m) return m.ToString();
        if (value is TerrainData t && t.heights != null)
        {
            float[] heights = t.heights.Cast<float>().ToArray();
            // A heightmap prints as its size and its lowest and highest value, e.g. "TerrainData
            // 33x33 heights 0.000..0.312".
            return string.Format(Invariant, "{0} {1}x{2} heights {3:F3}..{4:F3}", t.name, t.heights.GetLength(0), t.heights.GetLength(1), heights.Min(), heights.Max());
        }
        // A destroyed object tests false here and prints as "null".
        if (value is UnityEngine.Object o) return o ? o.name : "null";
        if (value is string s) return "\"" + s.Replace("\n", "\\n") + "\"";
        // Strings are caught above because a string is also IEnumerable. Other collections print
        // their items through Format, one level at a time.
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        if (value is IFormattable f) return f.ToString(null, Invariant);
        return value == null ? "null" : value.ToString();
    }
}
