// The host program: plays the part of the Unity player. It registers the scenes, loads the first
// one, runs the frame loop and reads one command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        public static void Start(string scene = null)
        {
            Engine.Reset();
            PlayerPrefs.Reload();
            Scenes.Register();
            if (scene == null)
            {
                Engine.LoadScene(0);
            }
            else
            {
                Engine.LoadScene(scene);
            }
        }

        static int Main(string[] args)
        {
            Application.persistentDataPath = Environment.GetEnvironmentVariable("PUZZLE_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle");
            Start(args.Length > 0 ? args[0] : null);
            Engine.Step();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Do(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            return 0;
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static void Do(string line)
        {
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                return;
            }
            switch (w[0])
            {
                case "wait":
                    Engine.Run(Number(w[1]));
                    break;
                case "key":
                    Input.PressKey(w[1] switch
                    {
                        "left" => KeyCode.LeftArrow,
                        "right" => KeyCode.RightArrow,
                        "up" => KeyCode.UpArrow,
                        "down" => KeyCode.DownArrow,
                        "escape" => KeyCode.Escape,
                        _ => throw new ArgumentException("no key " + w[1])
                    });
                    Engine.Step();
                    break;
                case "swipe":
                    Vector2 d = w[1] switch
                    {
                        "left" => new Vector2(-1, 0),
                        "right" => new Vector2(1, 0),
                        "up" => new Vector2(0, 1),
                        "down" => new Vector2(0, -1),
                        _ => throw new ArgumentException("no direction " + w[1])
                    };
                    float unit = Screen.height / (Camera.main == null ? 19.2f : Camera.main.orthographicSize * 2);
                    Drag(d * unit, 4);
                    break;
                case "tap":
                    Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                    Input.PressMouse();
                    Engine.Step();
                    Input.ReleaseMouse();
                    Engine.Step();
                    break;
                case "drag":
                    Drag(new Vector2(0, Number(w[1])), 30);
                    break;
                case "click":
                    Click(Find(w[1], true));
                    break;
                case "slide":
                    Slide(Find(w[1], true), Number(w[2]));
                    break;
                case "type":
                    Find(w[1], true).GetComponent<TMP_InputField>().text = w.Length > 2 ? w[2] : string.Empty;
                    break;
                case "show":
                    if (w.Length > 1)
                    {
                        Show(Find(w[1], false));
                    }
                    else
                    {
                        Show();
                    }
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]);
            }
        }

        static void Drag(Vector2 delta, int frames)
        {
            var start = new Vector3(Screen.width / 2f, Screen.height / 2f);
            Input.mousePosition = start;
            Input.PressMouse();
            Engine.Step();
            for (int i = 1; i <= frames; i++)
            {
                Input.mousePosition = start + (Vector3)(delta * ((float)i / frames));
                Engine.Step();
            }
            Input.ReleaseMouse();
            Engine.Step();
        }

        static GameObject Find(string name, bool active)
        {
            GameObject g = GameObject.Find(name) ?? (active ? null : Engine.AllObjects().FirstOrDefault(o => o.name == name));
            return g ?? throw new ArgumentException("no object " + name);
        }

        public static void Click(GameObject g)
        {
            var data = new PointerEventData(null);
            foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>())
            {
                h.OnPointerDown(data);
            }
            Engine.Step();
            foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>())
            {
                h.OnPointerUp(data);
            }
            g.GetComponent<Button>()?.onClick.Invoke();
            if (g.GetComponent<Collider2D>() != null)
            {
                Engine.Send(g, "OnMouseDown");
            }
            Engine.Step();
        }

        static void Slide(GameObject g, float value)
        {
            var data = new PointerEventData(null);
            Slider slider = g.GetComponent<Slider>();
            foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>())
            {
                h.OnPointerDown(data);
            }
            float from = slider.value;
            for (int i = 1; i <= 10; i++)
            {
                slider.value = from + (value - from) * i / 10f;
                Engine.Step();
            }
            foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>())
            {
                h.OnPointerUp(data);
            }
            Engine.Step();
        }

        static void Show()
        {
            Engine.Print("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (var pref in PlayerPrefs.All().OrderBy(p => p.Key))
            {
                Engine.Print("pref: " + pref.Key + " = " + pref.Value);
            }
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("Player").Concat(GameObject.FindGameObjectsWithTag("Enemy")))
            {
                Engine.Print(g.tag.ToLowerInvariant() + ": " + g.name + " " + g.transform.position);
            }
        }

        static void Show(GameObject g)
        {
            string line = g.name + ": position " + g.transform.position + " active " + g.activeInHierarchy;
            TMP_Text text = g.GetComponent<TMP_Text>();
            if (text != null)
            {
                line += " text \"" + text.text + "\"";
            }
            Color? color = text?.color ?? g.GetComponent<Graphic>()?.color ?? g.GetComponent<SpriteRenderer>()?.color;
            if (color != null)
            {
                line += " color " + color;
            }
            Behaviour shown = (Behaviour)g.GetComponent<Renderer>() ?? g.GetComponent<Graphic>();
            if (shown != null)
            {
                line += " enabled " + shown.enabled;
            }
            Engine.Print(line);
        }
    }
}
