// The console host's commands: a handler as the game's buttons call it, wait, enter/leave, show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game from text commands. Start resets saved preferences, time scale, volume and the
/// quit flag, gives Engine the scene names and Scenes.Build, creates the shared assets, loads the
/// first scene and runs one frame. Do splits a line into words and dispatches on the first one.
/// "show" prints the active object tree, "wait" runs frames, and "enter" and "leave" deliver
/// trigger or collision messages between the plane and a named object. Any other word is looked up
/// as a public method on an enabled game script and invoked with arguments parsed from the
/// remaining words.
/// </summary>
public static class Host
{
    // A new run: nothing saved, the menu loaded and started.
    public static void Start()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Engine.quit = false;
        Engine.scenes = Scenes.names;
        Engine.buildScene = Scenes.Build;
        // This must come before the load, because building the menu reads Scenes.materials and
        // Scenes.cubemaps, which stay null until this call.
        Scenes.CreateAssets();
        Engine.LoadLevel(Engine.scenes[0]);
        Engine.Frame();
    }

    // Does one line of input; returns what it prints.
    public static string Do(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so "  wait   5
        // " gives [wait, 5] and a blank line prints nothing.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "show": return Show();
                case "wait":
                    // A missing count throws IndexOutOfRangeException and a non-number throws
                    // FormatException, and both are reported below. A count of 0 or less runs no
                    // frame, and the loop stops early once a frame sets Engine.quit.
                    for (int frame = int.Parse(words[1]); frame > 0 && !Engine.quit; frame--) Engine.Frame();
                    return "";
                case "enter":
                case "leave":
                    // The optional third word counts from 1 among same-named objects, so "enter
                    // Star 2" meets the second active object named Star.
                    return Meet(words[0] == "enter", words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                default:
                    return Call(words[0], words.Skip(1).ToArray());
            }
        }
        catch (Exception error) when (error is FormatException || error is IndexOutOfRangeException || error is TargetInvocationException)
        {
            // Reflection wraps a handler's own exception in TargetInvocationException, so
            // InnerException gives the handler's message. Bad numbers and missing words have no
            // inner exception and report themselves. Other exception types pass out of Do.
            return "can't do \"" + line + "\": " + (error.InnerException ?? error).Message + "\n";
        }
    }

    // Calls a public method of an active script, the UI scripts first, as a button would.
    static string Call(string handler, string[] args)
    {
        // OrderBy is stable, so MainMenu and GameUI come first and the other scripts keep Engine's
        // order.
        var scripts = Engine.Active().SelectMany(go => go.GetComponents<MonoBehaviour>())
            .Where(script => script.enabled && script.GetType().Assembly == typeof(GameUI).Assembly)
            .OrderBy(script => script is MainMenu || script is GameUI ? 0 : 1);
        foreach (MonoBehaviour script in scripts)
        {
            // The first candidate with a public instance method of this name handles the call.
            // Later scripts are never tried, even when the argument count is wrong.
            MethodInfo method = script.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance);
            if (method == null) continue;
            ParameterInfo[] parameters = method.GetParameters();
            // A Vector2 parameter takes two words and any other parameter takes one.
            // JoystickControl(Vector2) wants 2, as in "JoystickControl 0.5 -1".
            int wanted = parameters.Sum(p => p.ParameterType == typeof(Vector2) ? 2 : 1);
            if (args.Length != wanted)
                return handler + " takes " + wanted + " argument(s): " + string.Join(", ", parameters.Select(p => p.ParameterType.Name + " " + p.Name)) + "\n";
            int next = 0;
            object[] values = parameters.Select(p => Argument(p.ParameterType, args, ref next)).ToArray();
            if (values.Contains(null)) return "no object named " + string.Join(" ", args) + " with a " + parameters[0].ParameterType.Name + "\n";
            method.Invoke(script, values);
            var printed = new StringBuilder();
            foreach (string url in Engine.openedURLs) printed.Append("opened ").AppendLine(url);
            Engine.openedURLs.Clear();
            if (Engine.EndFrame()) Engine.Frame();
            if (Engine.quit) printed.AppendLine("quit");
            return printed.ToString();
        }
        return "no active script has " + handler + "\n";
    }

    /// <summary>
    /// Numbers parse in the invariant culture, so "0.5" works under any locale. Any other type is
    /// looked up by object name across all of Engine.objects, active or not, and gives the first
    /// component assignable to the type, or null. A Toggle found this way is flipped first, as a
    /// click would do.
    /// </summary>
    static object Argument(Type type, string[] args, ref int next)
    {
        string arg = args[next++];
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type == typeof(Vector2)) return new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), float.Parse(args[next++], CultureInfo.InvariantCulture));
        Component named = Engine.objects.Where(go => go.name == arg).SelectMany(go => go.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
        if (named is Toggle toggle) toggle.isOn = !toggle.isOn;
        return named;
    }

    // The plane meets or leaves the k-th active object of that name, as the physics would report it.
    static string Meet(bool enter, string name, int k)
    {
        GameObject plane = GameObject.FindGameObjectWithTag("Player");
        // k - 1 turns the 1-based count into an index. ElementAtOrDefault gives null when fewer
        // than k matching objects exist.
        GameObject other = Engine.Active().Where(go => go.name == name && go.collider != null).ElementAtOrDefault(k - 1);
        if (plane == null) return "there is no plane in this scene\n";
        if (other == null) return "there is no object " + name + " " + k + " to meet\n";
        if (other.collider.isTrigger)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            plane.SendMessage(message, other.collider);
            other.SendMessage(message, plane.collider);
        }
        else if (enter)
        {
            // A solid collider receives only OnCollisionEnter, with one contact at the plane's
            // position. "leave" on a solid object sends nothing.
            var contact = new[] { new ContactPoint { point = plane.transform.position } };
            plane.SendMessage("OnCollisionEnter", new Collision { gameObject = other, contacts = contact });
            other.SendMessage("OnCollisionEnter", new Collision { gameObject = plane, contacts = contact });
        }
        return "";
    }

    // What the screen would show: each active object by path, with its text, colour, or the camera's view.
    public static string Show()
    {
        var screen = new StringBuilder(Application.loadedLevelName + "\n");
        foreach (GameObject root in Engine.objects.Where(go => go.transform.parent == null)) Show(root, "", screen);
        return screen.ToString();
    }

    static void Show(GameObject go, string path, StringBuilder screen)
    {
        // Returning here also leaves out every descendant, since their lines are written only by
        // this call's loop.
        if (!go.activeSelf) return;
        path += go.name;
        screen.Append(path);
        Graphic graphic = go.GetComponent<Graphic>();
        // A Text prints its string in quotes. Any other Graphic prints its colour, or "hidden"
        // when it is disabled.
        if (graphic is Text text) screen.Append(" \"" + text.text + "\"");
        else if (graphic != null) screen.Append(graphic.enabled ? " " + graphic.color : " hidden");
        if (go.GetComponent<Toggle>() is Toggle toggle) screen.Append(toggle.isOn ? " on" : " off");
        if (go.renderer != null) screen.Append(" " + go.renderer.material.color);
        if (go.camera != null) screen.Append(" at " + go.transform.position + " fov " + go.camera.fieldOfView.ToString("F1", CultureInfo.InvariantCulture));
        screen.AppendLine();
        foreach (Transform child in go.transform) Show(child.gameObject, path + "/", screen);
    }
}
