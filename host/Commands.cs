// The typed commands: wait, click, type, hold, drag, slide and show, each followed by one frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Turns typed lines into simulated taps, drags and queries on the live UI, printing failures
    /// instead of stopping the read loop.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Every line, even a blank or failing one, is followed by exactly one engine frame, so
        /// what a command sets off gets a frame to act before the next line.
        /// </summary>
        public static void Run(string line)
        {
            Console.WriteLine("> " + line);
            // At most three words are kept, so spaces survive in the last one: "type Input hello
            // world" yields "type", "Input" and "hello world".
            try { Do(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine(e.Message); }
            EngineLoop.Step();
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same in any locale; a malformed or missing
        /// number throws, and Run prints the message.
        /// </summary>
        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static void Do(string[] words)
        {
            if (words.Length == 0) return;
            if (words[0] == "wait") { EngineLoop.Run(Number(words[1])); return; }
            if (words[0] == "show" && words.Length == 1) { foreach (var root in EngineLoop.Roots) Print(root, 0); return; }
            // GameObject.Find only reaches active objects, so a control inside a closed popup or
            // hidden panel is reported as missing.
            GameObject target = GameObject.Find(words[1]) ?? throw new ArgumentException("no active object " + words[1]);
            // Only drag reads the third word as a horizontal delta, so "drag Drag 40" sends (40,
            // 0); every other command gets a zero delta.
            var pointer = new PointerEventData { delta = new Vector2(words[0] == "drag" ? Number(words[2]) : 0, 0) };
            switch (words[0])
            {
                case "show":
                    Print(target, 0);
                    break;
                case "click":
                    var button = target.GetComponent<Button>();
                    // A button that is not interactable is skipped without any message; show marks
                    // such buttons "[off]".
                    if (button.interactable) button.onClick.Invoke();
                    break;
                case "type":
                    target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    break;
                case "slide":
                    target.GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "hold":
                    // Down reaches every handler on the target and its children, the engine then
                    // runs the given seconds, and only after that comes up, so anything charging
                    // while held sees that much game time.
                    foreach (var h in target.GetComponentsInChildren<IPointerDownHandler>()) h.OnPointerDown(pointer);
                    EngineLoop.Run(Number(words[2]));
                    foreach (var h in target.GetComponentsInChildren<IPointerUpHandler>()) h.OnPointerUp(pointer);
                    break;
                case "drag":
                    // Begin, a single drag carrying the whole delta, and end follow each other
                    // with no frame in between.
                    foreach (var h in target.GetComponentsInChildren<IBeginDragHandler>()) h.OnBeginDrag(pointer);
                    foreach (var h in target.GetComponentsInChildren<IDragHandler>()) h.OnDrag(pointer);
                    foreach (var h in target.GetComponentsInChildren<IEndDragHandler>()) h.OnEndDrag(pointer);
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// True when t or any ancestor has a Canvas; the recursion ends with false at the null
        /// parent above a root.
        /// </summary>
        static bool InCanvas(Transform t) => t && (t.GetComponent<Canvas>() || InCanvas(t.parent));

        /// <summary>Prints an active object and its active children as an indented tree.</summary>
        static void Print(GameObject g, int depth)
        {
            if (!g.activeInHierarchy) return;
            string line = new string(' ', depth * 2) + g.name;
            if (g.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
            if (g.GetComponent<InputField>() is InputField input) line += " [" + input.text + "]";
            if (g.GetComponent<Slider>() is Slider slider) line += " = " + slider.value.ToString(CultureInfo.InvariantCulture);
            if (g.GetComponent<Selectable>() is Selectable s && !s.interactable) line += " [off]";
            if (g.GetComponent<Image>() is Image image)
                line += (image.sprite ? " <" + image.sprite.name + ">" : "") + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "");
            if (g.GetComponent<Renderer>() is Renderer r && r.material) line += " <" + r.material.name + ">";
            if (!InCanvas(g.transform)) line += " " + g.transform.position;
            if (g.transform.localRotation.eulerAngles.y != 0) line += " turned " + g.transform.localRotation.eulerAngles.y;
            Console.WriteLine(line);
            // Each child level is indented two more spaces.
            for (int i = 0; i < g.transform.childCount; i++) Print(g.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
