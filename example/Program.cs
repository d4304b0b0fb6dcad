// The start: does Unity's part for the game's scripts (the scenes, the frames, the input) and takes a
// player's input as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

PlayerPrefs.file = "playerprefs.txt";
Scenes.Register();
Engine.LoadScene(0);
if (args.Contains("--offline")) Application.internetReachability = NetworkReachability.NotReachable;
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    switch (w[0])
    {
        case "wait": Engine.Run(double.Parse(w[1], CultureInfo.InvariantCulture)); break;
        case "key" when w[2] == "down": Input.Press(w[1]); break;
        case "key": Input.held.Remove(w[1]); break;
        case "mouse":
            Input.mouse = w[1] == "down";
            if (Input.mouse) Input.mousePosition = new Vector3(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
            break;
        case "click": Click(w); break;
        case "show":
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null)) Show(g.transform, "");
            break;
        default: Console.WriteLine("commands: wait SECONDS | key NAME down|up | mouse down X Y | mouse up | click OBJECT METHOD [ARG] | show"); break;
    }
}

// What a UI button or slider wired to that method does: calls it on the object's component that has it.
static void Click(string[] w)
{
    GameObject target = GameObject.Find(w[1]);
    Component c = target?.components.FirstOrDefault(c => c.GetType().GetMethod(w[2]) != null);
    if (c == null)
    {
        Console.WriteLine("nothing to click: " + w[1] + " " + w[2]);
        return;
    }
    MethodInfo m = c.GetType().GetMethod(w[2]);
    ParameterInfo[] p = m.GetParameters();
    try { m.Invoke(c, p.Length == 0 ? null : new[] { Convert.ChangeType(w[3], p[0].ParameterType, CultureInfo.InvariantCulture) }); }
    catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
}

// Prints an active object, indented under its parent, with its position and what it shows.
static void Show(Transform t, string indent)
{
    if (!t.gameObject.activeSelf) return;
    string s = indent + t.gameObject.name + " " + t.position;
    foreach (Component c in t.gameObject.components)
    {
        s += c switch
        {
            Text x => " text \"" + x.text + "\" " + x.color,
            Image x => " image " + x.sprite?.name + " " + x.color,
            SpriteRenderer x => " sprite " + x.sprite?.name + (x.flipX ? " flipped " : " ") + x.color + " order " + x.sortingOrder,
            Slider x => " slider " + x.value.ToString(CultureInfo.InvariantCulture),
            LineRenderer x => " line " + x.points[0] + " to " + x.points[1],
            Animator x => " animator" + string.Concat(x.integers.Select(p => " " + p.Key + "=" + p.Value)) + " triggers [" + string.Join(",", x.triggers) + "]",
            AudioSource x => " volume " + x.volume.ToString(CultureInfo.InvariantCulture),
            _ => ""
        };
    }
    Console.WriteLine(s);
    foreach (Transform child in t.children) Show(child, indent + "  ");
}
