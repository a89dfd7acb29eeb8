/*
 * Builds every scene loader and loads the first scene, then Main passes each line of standard
 * input to Run until the input ends or the game quits. Run acts on the objects in Engine.objects,
 * which each new GameObject joins, and turns the first word into frames, a script method call, a
 * trigger contact, a pause message or a printout. A command that succeeds ends with
 * Engine.EndFrame; one that throws is reported and the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part that Unity plays for the game: registers the scenes, loads "Loading", and
/// carries out one command a line (see README): frames, taps, contacts and the app's pause.
/// </summary>
public class Host
{
    /// <summary>
    /// Seconds of game time per simulated frame: "wait 1" runs Math.Round(1 / 0.02) = 50 frames,
    /// "wait 0.5" runs 25, and a wait under 0.01 runs none.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Set when the game calls Application.Quit; it stops Main's loop and any running wait.
    /// </summary>
    public bool quit;

    public Host()
    {
        Engine.Reset();
        Application.quitting += () => quit = true;
        SceneManager.AddScene("Loading", Scenes.Loading);
        SceneManager.AddScene("MainMenu", Scenes.MainMenu);
        for (int i = 1; i <= 10; i++)
        {
            // A fresh copy each pass, since the lambda captures the variable and the for counter
            // is shared, so without it every level would load with ID 11.
            int levelID = i;
            SceneManager.AddScene("Level_" + levelID, () => Scenes.Level(levelID));
        }
        SceneManager.LoadScene(0);
        Engine.EndFrame();
    }

    static void Main()
    {
        Host host = new Host();
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            // Echoes piped commands so the transcript shows each command above its output.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            host.Run(line);
        }
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    for (int n = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); n > 0 && !quit; n--)
                        Engine.Frame(Step);
                    break;
                case "click":
                    Click(words[1], words.Skip(2).ToArray());
                    break;
                case "trigger":
                    // The second object's Collider becomes the first one's contact: "trigger
                    // Player_1 DestinationFlag" makes PlayerCollision set player_1_Finished.
                    Find(words[1]).SendMessage("OnTriggerEnter", Find(words[2]).GetComponent<Collider>());
                    break;
                case "pause":
                case "resume":
                    // Iterates a copy, since handlers may create objects; pause sends true and
                    // resume false, which EventManager turns into GamePaused or GameResumed.
                    foreach (GameObject o in Engine.objects.ToArray())
                        if (o.activeInHierarchy) o.SendMessage("OnApplicationPause", words[0] == "pause");
                    break;
                case "look":
                    Look();
                    break;
                default:
                    throw new ArgumentException("no such command");
            }
            // Reached only when the command did not throw, so a failed command ends no frame.
            Engine.EndFrame();
        }
        catch (Exception e)
        {
            // method.Invoke wraps a script's exception in a TargetInvocationException; unwrapping
            // reports the script's own exception type and message.
            e = e.InnerException ?? e;
            Console.WriteLine("can't carry out \"" + line + "\": " + e.GetType().Name + ": " + e.Message);
        }
    }

    // A button's press: the public method of the scene's component, with its arguments
    void Click(string target, string[] args)
    {
        // The target is "Type.Method"; with no dot, names[1] throws and the command is reported as
        // failed.
        string[] names = target.Split('.');
        MonoBehaviour script = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(s => s.GetType().Name == names[0]) ?? throw new ArgumentException("no " + names[0] + " in this scene");
        MethodInfo method = script.GetType().GetMethod(names[1]) ?? throw new ArgumentException("no method " + names[1]);
        // Arguments match parameters by position: enums by member name, other types through
        // Convert with the invariant culture; a missing argument throws, extra ones are ignored.
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(script, values);
    }

    // An object by its path or the path's end, an active one first
    public GameObject Find(string name) =>
        Engine.objects.Where(o => Path(o) == name || Path(o).EndsWith("/" + name)).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object " + name);

    static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

    // What the screen shows
    void Look()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string s = Path(o);
            Text text = o.GetComponent<Text>();
            if (text != null) s += " text \"" + text.text + "\"";
            Image image = o.GetComponent<Image>();
            if (image != null) s += " image " + image.sprite?.name + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            Renderer renderer = o.GetComponent<Renderer>();
            // A SpriteRenderer prints its sprite's name, any other renderer its material's texture
            // name; a missing one prints as empty.
            if (renderer != null) s += " shows " + (renderer is SpriteRenderer sprite ? sprite.sprite?.name : renderer.material.mainTexture?.name);
            Button button = o.GetComponent<Button>();
            if (button != null) s += button.interactable ? " button" : " button locked";
            Animator animator = o.GetComponent<Animator>();
            if (animator != null) s += " state " + animator.currentState;
            // Heading is degrees clockwise from +z seen from above: forward (0, 0, 1) gives 0 and
            // (1, 0, 0) gives 90.
            if (o.GetComponent<NavMeshAgent>() != null || o.GetComponent<Camera>() != null || o.GetComponent<Collider>() != null)
            {
                Vector3 f = o.transform.forward;
                s += " at " + o.transform.position + " heading " + (Math.Atan2(f.x, f.z) * 180 / Math.PI).ToString("0", CultureInfo.InvariantCulture);
            }
            Console.WriteLine(s);
        }
    }
}
