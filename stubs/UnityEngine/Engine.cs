// A plain stand-in for the Unity engine, which can't be had here: not Unity's code, only the members
// that src/ and example/ call. Time, input, GUI, and Engine: the scene's objects, the frame loop as Unity
// runs it, and the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.0625f;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode key;
        internal static bool mouse;

        public static bool GetKeyDown(KeyCode k) { return key == k; }

        public static bool GetMouseButtonDown(int button) { return mouse && button == 0; }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
    }

    public static class GUI
    {
        public static Color color;
        internal static int buttons, clicked;

        public static void Label(Rect position, string text) { Engine.drawn.Add(text); }

        public static bool Button(Rect position, string text)
        {
            Engine.drawn.Add("[" + ++buttons + "] " + text);
            return buttons == clicked;
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            if (color.a > 0) Engine.drawn.Add("texture " + image.name + " alpha " + color.a.ToString("F2"));
        }
    }

    /// <summary>
    /// The host's side, not a Unity class: the loaded scene's objects (prefabs stay out), the frame loop with
    /// a fixed deltaTime, and what the last frame showed.
    /// </summary>
    public static class Engine
    {
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<string> drawn = new List<string>();
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static List<Tuple<MonoBehaviour, IEnumerator, int>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator, int>>();
        internal static int frame;

        /// <summary>
        /// Destroys the last scene's objects, so that a new one can be built.
        /// </summary>
        public static void Load()
        {
            objects.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            coroutines.Clear();
            drawn.Clear();
            frame = 0;
            Time.time = 0;
            quit = false;
        }

        /// <summary>
        /// An object that the scene holds only to instantiate: out of the frame loop, Find and FindObjectsOfType.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// One frame: Start, Update, due Invoke calls, coroutines, then OnGUI, where button (counted from 1
        /// in drawing order) is clicked; the screen is then drawn again, as Unity repaints after an event.
        /// </summary>
        public static void Frame(KeyCode key, bool mouse, int button)
        {
            Input.key = key;
            Input.mouse = mouse;
            MonoBehaviour b;
            while ((b = Behaviours().FirstOrDefault(m => !m.started)) != null)
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour m in Behaviours()) Call(m, "Update");
            foreach (var i in invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                invokes.Remove(i);
                Call(i.Item1, i.Item2);
            }
            foreach (var c in coroutines.Where(c => c.Item3 < frame).ToList())
                if (c.Item1.destroyed || !c.Item2.MoveNext()) coroutines.Remove(c);
            if (button > 0) DrawGUI(button);
            DrawGUI(0);
            frame++;
            Time.time = frame * Time.deltaTime;
        }

        public static string ScreenText()
        {
            StringBuilder text = new StringBuilder("-- time " + Time.time.ToString("F2") + "\n");
            drawn.ForEach(d => text.AppendLine(d));
            foreach (GameObject o in objects)
            {
                AudioSource audio = o.GetComponent<AudioSource>();
                Renderer renderer = o.GetComponent<Renderer>();
                if (audio != null && audio.playing) text.AppendLine("sound " + o.name + " volume " + audio.volume.ToString("F2"));
                if (renderer != null) text.AppendLine(o.name + " at " + o.transform.position + " alpha " + renderer.material.color.a.ToString("F2"));
            }
            if (quit) text.AppendLine("Application.Quit");
            return text.ToString();
        }

        internal static void Call(Component c, string method)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && !c.destroyed) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static void DrawGUI(int button)
        {
            drawn.Clear();
            GUI.color = new Color(1, 1, 1, 1);
            GUI.buttons = 0;
            GUI.clicked = button;
            foreach (MonoBehaviour m in Behaviours()) if (m.started) Call(m, "OnGUI");
        }

        static List<MonoBehaviour> Behaviours() { return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList(); }
    }
}
