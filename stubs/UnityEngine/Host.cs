// Stands in for the Unity player's side: the frame loop and input that a host program or a test drives, and a text view of the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        public static string ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        public static int FrameCount;
        public static bool QuitRequested;
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Frame() => Runtime.Frame();
        public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }

        public static IEnumerable<GameObject> Roots => Runtime.objects.Where(g => !g.asset && !g.destroyed && g.transform.parentT == null).ToArray();

        public static GameObject Find(string path) => Find(path, true);

        internal static GameObject Find(string path, bool lenient)
        {
            if (string.IsNullOrEmpty(path)) return null;
            // "PATH#N" picks the N-th (from 1, in tree order) of the objects that share the path, e.g. rows of a list.
            int hash = path.LastIndexOf('#'), nth = 0;
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
            var parts = path.Split('/');
            bool rooted = path.StartsWith("/");
            var found = Roots.SelectMany(r => r.Tree(false)).Where(g => g.activeInHierarchy && Matches(g, parts.Where(p => p.Length > 0).ToArray(), rooted, lenient));
            if (nth > 0) return found.Skip(nth - 1).FirstOrDefault();
            return lenient ? found.LastOrDefault() : found.FirstOrDefault();
        }

        static bool Matches(GameObject g, string[] parts, bool rooted, bool lenient)
        {
            var t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentT)
                if (t == null || !(t.name == parts[i] || (lenient && t.name == parts[i] + "(Clone)"))) return false;
            return !rooted || t == null;
        }

        public static void Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) throw new InvalidOperationException("Click: target is missing or inactive");
            var es = EventSystem.Ensure();
            Vector2 pos = target.transform.position;
            var data = new PointerEventData(es)
            {
                button = PointerEventData.InputButton.Left, position = pos, pressPosition = pos, clickCount = 1, clickTime = Time.unscaledTime,
                eligibleForClick = true, pointerCurrentRaycast = new RaycastResult { gameObject = target }, pointerPressRaycast = new RaycastResult { gameObject = target }
            };
            var entered = new List<GameObject>();
            for (var t = target.transform; t != null; t = t.parentT) { entered.Add(t.gameObject); ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler); }
            data.pointerEnter = target;
            data.hovered.AddRange(entered);
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = pressed;
            data.rawPointerPress = target;
            Input.AddTouch(pos);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            foreach (var g in entered) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = null;
        }

        public static void Type(GameObject target, string text)
        {
            var field = target?.GetComponent<InputField>() ?? target?.GetComponentInChildren<InputField>();
            if (field == null) throw new InvalidOperationException("Type: no InputField on or under " + target?.name);
            EventSystem.Ensure();
            field.Select();
            try { field.Typed(text); }
            catch (Exception e) when (!(e is InvalidOperationException)) { Runtime.Report(e); }
        }

        public static void Key(KeyCode key) => Input.PressKey(key);

        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (var r in Roots) Describe(r, 0, sb);
            return sb.ToString();
        }

        static bool Describe(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return false;
            var info = new StringBuilder();
            foreach (var c in g.components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                switch (c)
                {
                    case Text t when t.text.Length > 0: info.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                    case InputField f: info.Append(" [input: \"").Append(f.text).Append("\"]"); break;
                    case Button _: info.Append(" [button]"); break;
                    case Toggle t: info.Append(t.isOn ? " [toggle: on]" : " [toggle: off]"); break;
                    case Slider s: info.Append(" [slider: ").Append(s.value).Append(']'); break;
                    case Scrollbar s: info.Append(" [scrollbar: ").Append(s.value.ToString("0.##")).Append(']'); break;
                    case Dropdown d: info.Append(" [dropdown: ").Append(d.value).Append(']'); break;
                    case IPointerClickHandler _ when !(c is Selectable): info.Append(" [click]"); break;
                    case IPointerDownHandler _ when !(c is Selectable): info.Append(" [press]"); break;
                }
            }
            var childText = new StringBuilder();
            bool any = false;
            foreach (var t in g.transform.children.ToArray()) any |= Describe(t.gameObject, depth + 1, childText);
            if (info.Length == 0 && !any) return false;
            sb.Append(' ', depth * 2).Append(g.name).Append(info).Append('\n').Append(childText);
            return true;
        }

        public static void Reset()
        {
            Runtime.Reset();
            FrameCount = 0;
            QuitRequested = false;
            Errors.Clear();
        }
    }
}
