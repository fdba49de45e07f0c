/*
 * Reads commands typed one per line and acts on the loaded scene through Unity, Rewired and Steam
 * calls. Run splits each line into words and switches on the first word. Number, Object and Input
 * turn the remaining words into a float, a scene object or a Rewired player; Click and Field use
 * reflection to call a method or read a private flag. Any exception a command raises is caught in
 * Run and written to the same output as one line, so a bad command never stops the read loop. Show
 * prints a fixed report of the scene's state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Rewired;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands, one a line: wait, click, set, hold, release, press, axis, unplug, overlay
/// and show.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Show lists these names under panels when the object is active in the hierarchy; any other
    /// object is left out of that line.
    /// </summary>
    private static readonly string[] panels = { "MainMenu", "MainMenuCanvas", "PauseMenu", "PointScoredDisplay", "MainMenuButton", "ControlsPanelPC", "ControlsPanelPC2P", "ControlsPanelXbox" };

    public static void Run(string _line, TextWriter _output)
    {
        // Empty entries are dropped, so "wait  0.5" with two spaces still yields two words.
        string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A blank line yields no words and falls to the empty case, which does nothing. A
            // missing word, as in "click Button" with no method, raises IndexOutOfRangeException,
            // which is caught below.
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "wait":
                    Engine.Play(Number(words[1]));
                    break;
                case "click":
                    // The fourth word is optional; without it Click receives null as the argument.
                    Click(Object(words[1]), words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "set":
                    // A Slider is tried first and takes a number; otherwise the object's Toggle
                    // takes a bool such as true or False, since bool.Parse ignores case.
                    Slider slider = Object(words[1]).GetComponent<Slider>();
                    if (slider != null)
                    {
                        slider.value = Number(words[2]);
                    }
                    else
                    {
                        Object(words[1]).GetComponent<Toggle>().isOn = bool.Parse(words[2]);
                    }
                    break;
                case "hold":
                    Input(words[1]).Hold(words[2]);
                    break;
                case "release":
                    Input(words[1]).Release(words[2]);
                    break;
                case "press":
                    Input(words[1]).Press(words[2]);
                    break;
                case "axis":
                    // The second word names the player, as for hold, and the third is the value;
                    // only the AxisMove axis can be set this way.
                    Input(words[1]).SetAxis("AxisMove", Number(words[2]));
                    break;
                case "unplug":
                    ReInput.Disconnect();
                    break;
                case "overlay":
                    SteamManager.OpenOverlay();
                    break;
                case "show":
                    Show(_output);
                    break;
                default:
                    throw new FormatException("no such command");
            }
        }
        catch (Exception exception)
        {
            // Invoke wraps an exception thrown inside a clicked method in a
            // TargetInvocationException, so the inner exception's message is shown when there is
            // one.
            _output.WriteLine("cannot read '" + _line + "': " + (exception.InnerException ?? exception).Message);
        }
    }

    private static float Number(string _word)
    {
        // Because the culture is invariant, "0.5" parses the same way on any machine, whatever its
        // locale.
        return float.Parse(_word, CultureInfo.InvariantCulture);
    }

    private static GameObject Object(string _name)
    {
        // Turns a null from Engine.Find into an error that names the object, which Run then
        // reports.
        return Engine.Find(_name) ?? throw new ArgumentException("no object named " + _name);
    }

    private static Player Input(string _player)
    {
        // "system" selects Rewired's system player; any other word must be an integer player id,
        // such as "0" for the first player.
        return _player == "system" ? ReInput.players.GetSystemPlayer() : ReInput.players.GetPlayer(int.Parse(_player));
    }

    /// <summary>
    /// Calls the public method on the first component of the object that has it, or on the object
    /// itself, converting the one argument to its parameter's type.
    /// </summary>
    private static void Click(GameObject _go, string _method, string _argument)
    {
        // Components come first, in GetComponents order, and the GameObject last, so a component's
        // method wins over a method of the same name on the object.
        List<object> targets = new List<object>(_go.GetComponents<Component>());
        targets.Add(_go);
        foreach (object target in targets)
        {
            // Only public instance methods are found. An overloaded name makes GetMethod throw
            // AmbiguousMatchException, which Run reports.
            MethodInfo method = target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public);
            if (method != null)
            {
                ParameterInfo[] parameters = method.GetParameters();
                // Only the first parameter is filled. For example, "click Menu SetVolume 0.5"
                // converts "0.5" to that parameter's type using the invariant culture. A method
                // with no parameters is invoked with null, as Invoke accepts.
                object[] arguments = parameters.Length == 0 ? null : new[] { Convert.ChangeType(_argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
                method.Invoke(target, arguments);
                return;
            }
        }
        throw new ArgumentException(_go.name + " has no method " + _method);
    }

    private static void Show(TextWriter _output)
    {
        // The lines come in a fixed order: time and screen, texts, panels and selection, one line
        // per paddle, one per ball, blocks, mixer and music, border lights, then camera and test
        // block.
        List<GameObject> live = Engine.Live();
        _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2}  timeScale {1}  cursor {2}  fullscreen {3}", Time.time, Time.timeScale, UnityEngine.Cursor.visible, Screen.fullScreen));
        List<string> texts = new List<string>(), shown = new List<string>();
        foreach (GameObject go in live)
        {
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
            if (text != null && go.activeInHierarchy)
            {
                // Newlines inside a text are escaped so that every text stays on the single texts
                // line.
                texts.Add(go.name + "=\"" + text.text.Replace("\n", "\\n") + "\"");
            }
            if (Array.IndexOf(panels, go.name) >= 0 && go.activeInHierarchy)
            {
                shown.Add(go.name);
            }
        }
        _output.WriteLine("texts: " + string.Join("  ", texts));
        // When nothing is selected, the null-conditional makes the concatenation add nothing after
        // "selected:".
        _output.WriteLine("panels: " + string.Join(" ", shown) + "  selected: " + EventSystem.current.currentSelectedGameObject?.name);
        foreach (string name in new[] { "Paddle1", "Paddle2", "Paddle3", "Paddle4" })
        {
            PaddleStandard paddle = Object(name).GetComponent<PaddleStandard>();
            int pieces = 0, active = 0;
            // Only direct children tagged PaddlePiece are counted; a paddle with 12 pieces, 9 of
            // them active, prints 9/12.
            foreach (Transform child in paddle.transform)
            {
                pieces += child.tag == "PaddlePiece" ? 1 : 0;
                active += child.tag == "PaddlePiece" && child.gameObject.activeSelf ? 1 : 0;
            }
            // Alive and shield state come from private fields read through Field. The charge is
            // looked up by the paddle's playerId, 0 to 3.
            _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} at {2} pieces {3}/{4} {5} {6} shield {7} charge {8:F2}",
                name, paddle.gameObject.activeSelf ? "on" : "off", paddle.transform.position, active, pieces,
                Field(paddle, "isPaddleAlive") ? "alive" : "dead", paddle.isAI ? "AI" : "human", Field(paddle, "isShieldActive"),
                GameController.instance.LaserCharges[paddle.playerId]));
        }
        foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball"))
        {
            _output.WriteLine(string.Format(CultureInfo.InvariantCulture, "ball {0} at {1} size {2:F2} speed {3:F2} colour {4}", ball.GetComponent<StandardBall>().ballType,
                ball.transform.position, ball.transform.localScale.x, ball.GetComponent<Rigidbody>().velocity.magnitude, ball.GetComponent<Light>().color));
        }
        List<string> blocks = new List<string>();
        // Each block prints its power-up type and the material name of its Plane child. Reading
        // material gives the renderer its own copy, and that copy keeps the name.
        Array.ForEach(GameObject.FindGameObjectsWithTag("PowerUpBlock"), block => blocks.Add(block.GetComponent<PowerUpBlock>().powerUpType + "/" + block.transform.Find("Plane").GetComponent<Renderer>().material.name));
        _output.WriteLine("blocks: " + string.Join(" ", blocks));
        List<string> mixer = new List<string>();
        // Every exposed mixer parameter is listed with its value, for example musicVolume=0.
        foreach (KeyValuePair<string, float> parameter in Scene.Mixer.exposed)
        {
            mixer.Add(parameter.Key + "=" + parameter.Value.ToString(CultureInfo.InvariantCulture));
        }
        AudioSource music = Object("Music").GetComponent<AudioSource>();
        _output.WriteLine("mixer: " + string.Join(" ", mixer) + "  music: " + music.clip.name + " pitch " + music.pitch.ToString(CultureInfo.InvariantCulture));
        List<string> lights = new List<string>();
        for (int i = 1; i <= 4; i++)
        {
            lights.Add(Object("BorderLight" + i).GetComponent<Light>().color.ToString());
        }
        _output.WriteLine("border lights: " + string.Join(" ", lights));
        _output.WriteLine("camera: " + Object("Camera").transform.position + "  test block: " + (Object("TestBlock").GetComponent<TestBlockScript>().isObstaclePresent ? "obstacle" : "clear"));
    }

    /// <summary>
    /// Reads a non-public instance field by name and casts it to bool. With these flags, GetField
    /// does not see private fields declared on a base class.
    /// </summary>
    private static bool Field(object _target, string _name)
    {
        return (bool)_target.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_target);
    }
}
