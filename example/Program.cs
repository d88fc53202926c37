// The start: loads "intro", then reads the player's commands, one a line, until the input ends or
// the game quits. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Prefabs and scene builders must be registered before the first load, which runs the
        // intro builder.
        Host.Register();
        Command("load intro");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Words of a line; double quotes hold spaces, # starts a comment.</summary>
    static List<string> Words(string line)
    {
        var words = new List<string>();
        // Example: send "UI Root/Message/Btn1" OnClick # press gives three words, but a # inside
        // quotes does not end the line.
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
        {
            if (m.Groups[2].Success && m.Value.StartsWith("#")) break;
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
        }
        return words;
    }

    public static void Command(string line)
    {
        List<string> w = Words(line);
        if (w.Count == 0) return;
        // Numbers parse with the invariant culture, so 0.5 reads the same in every locale.
        Func<int, float> number = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        GameObject target = w[0] == "send" || w[0] == "type" ? Host.Target(w[1]) : null;
        switch (w[0])
        {
            // One step after loading lets the new scene's components run Start.
            case "load": Engine.Load(w[1]); Engine.Step(); break;
            case "wait": Engine.Run(number(1)); break;
            case "axis": Input.SetAxis(w[1], number(2)); break;
            case "send":
                // Passing false lets Send reach components that are disabled or not yet awake, and
                // the extra words go as strings for Engine.Call to convert.
                if (target == null || !Engine.Send(target, w[2], w.Skip(3).ToArray<object>(), false))
                    Engine.Print("nothing at " + w[1] + " takes " + w[2]);
                break;
            case "type":
                if (target != null && target.GetComponent<UIInput>() != null) target.GetComponent<UIInput>().value = w[2];
                else if (target != null) target.GetComponent<UISlider>().value = number(2);
                break;
            default: Engine.Print("unknown command: " + w[0]); break;
        }
    }
}
