// The host: builds the scene, runs a frame, then runs one command a line from standard input,
// with a frame after each. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scene.Build();
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting drops runs of spaces, so a line of only spaces gives no words and is skipped
    // without running a frame.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    try
    {
        Run(words);
    }
    catch (Exception exception)
    {
        // Errors thrown through reflection arrive wrapped, so the inner exception's message is
        // shown; a failed command still gets its frame below.
        Console.WriteLine("Error: " + (exception.InnerException ?? exception).Message);
    }
    Engine.Frame();
}

static void Run(string[] words)
{
    if (words[0] == "frames")
    {
        // Starts at 1 because the frame after every command completes the count: "frames 3" runs
        // two here plus that one.
        for (int i = 1; i < int.Parse(words[1]); i++)
            Engine.Frame();
        return;
    }
    if (!new[] { "click", "toggle", "text", "call" }.Contains(words[0]))
    {
        Console.WriteLine("Unknown command: " + words[0]);
        return;
    }
    var target = words.Length > 1 ? Scene.Find(words[1]) : null;
    if (target == null)
        Console.WriteLine("No object at " + (words.Length > 1 ? words[1] : "(no path)"));
    else if (words[0] != "call" && !target.activeInHierarchy)
        Console.WriteLine(words[1] + " is hidden");
    else if (words[0] == "click" && !Scene.Click(words[1]))
        Console.WriteLine(words[1] + " is not interactable");
    else if (words[0] == "toggle")
    {
        var toggle = target.GetComponent<Toggle>();
        // The value always changes, so the toggle's onValueChanged listeners fire; an object with
        // no Toggle throws here and is reported as an error.
        toggle.isOn = !toggle.isOn;
        Console.WriteLine(words[1] + " is " + (toggle.isOn ? "on" : "off"));
    }
    else if (words[0] == "text")
        Console.WriteLine(target.GetComponent<Text>().text);
    else if (words[0] == "call")
        Call(target, words[2], words.Skip(3).ToArray());
}

// A public method of a component on the object, with int, float, bool or string arguments.
static void Call(GameObject target, string name, string[] args)
{
    foreach (var component in target.GetComponents<Component>())
    {
        // Takes the first component, in add order, with a public method of that name and argument
        // count; arguments convert with the invariant culture, so "0.5" becomes a float, and void
        // methods print nothing.
        var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null)
            continue;
        var values = method.GetParameters().Select((parameter, i) => Convert.ChangeType(args[i], parameter.ParameterType, CultureInfo.InvariantCulture));
        var result = method.Invoke(component, values.ToArray());
        if (result != null)
            Console.WriteLine(result);
        return;
    }
    Console.WriteLine("No method " + name + " with " + args.Length + " arguments on " + target.name);
}
