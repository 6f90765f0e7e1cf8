// The host's part: a console stand-in for Unity's player. It makes the startup object as Unity would (LoadGame with its
// Canvas and Font), runs frames, and between frames takes typed commands: screen, click PATH, drag PATH DX DY, hold PATH N,
// type PATH TEXT, key KEYCODE, wait N, quit.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Client.Envir;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject startup = new GameObject("LoadGame");
            // The object is kept inactive while LoadGame is added. Unity runs Awake on
            // AddComponent only for an active object, so this stops Awake from running before
            // target and font are set.
            startup.SetActive(false);
            LoadGame loadGame = startup.AddComponent<LoadGame>();
            loadGame.target = canvas.GetComponent<Canvas>();
            loadGame.font = new Font("Arial");
            // Activating the object now runs LoadGame's Awake with target and font already
            // assigned.
            startup.SetActive(true);

            // Console.ReadLine blocks, so input is read on a separate thread. BlockingCollection
            // lets that thread hand lines to the frame loop without extra locking.
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                // At end of input the collection is marked complete, so IsCompleted turns true
                // once every queued line has been taken.
                commands.CompleteAdding();
            }) { IsBackground = true };
            // The reader thread is a background thread, so when Main returns it cannot keep the
            // process alive while blocked in ReadLine.
            reader.Start();

            int waitFrames = 0;
            while (!Host.QuitRequested)
            {
                Host.Frame();
                // The frame delay is 1000 divided by targetFrameRate, in milliseconds. For
                // example, 60 gives 16 ms. A rate of 0 or below, such as -1, becomes 1 through
                // Math.Max, giving 1000 ms.
                Thread.Sleep(1000 / Math.Max(1, Application.targetFrameRate));
                // Frames keep running while commands are held back. For example, after "wait 3",
                // three iterations skip reading, so the next command is taken after the fourth
                // frame.
                if (waitFrames > 0) { waitFrames--; continue; }
                if (!commands.TryTake(out string command))
                {
                    // The loop ends here once input has ended and the queue is empty, even if no
                    // quit was requested.
                    if (commands.IsCompleted) break;
                    continue;
                }
                waitFrames = Run(command.Trim());
            }
            return 0;
        }

        static int Run(string command)
        {
            // Blank lines, including lines that were only spaces before Trim, do nothing and cost
            // no extra frames.
            if (command.Length == 0) return 0;
            // Splitting into at most three parts keeps spaces in the last part. For example, "type
            // Chat hello world" gives "type", "Chat" and "hello world".
            string[] parts = command.Split(new[] { ' ' }, 3);
            GameObject target = parts.Length > 1 ? Host.Find(parts[1]) : null;
            switch (parts[0])
            {
                case "screen":
                    Console.WriteLine(Host.Screen());
                    break;
                case "click":
                    if (target == null) Console.WriteLine("no object " + (parts.Length > 1 ? parts[1] : ""));
                    else Host.Click(target);
                    break;
                case "drag":
                    string[] d = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
                    if (target == null) Console.WriteLine("no object " + (parts.Length > 1 ? parts[1] : ""));
                    else if (d.Length == 2 && float.TryParse(d[0], out float dx) && float.TryParse(d[1], out float dy)) Host.Drag(target, new Vector2(dx, dy));
                    else Console.WriteLine("drag PATH DX DY");
                    break;
                case "hold":
                    if (target == null) Console.WriteLine("no object " + (parts.Length > 1 ? parts[1] : ""));
                    else Host.Hold(target, parts.Length > 2 && int.TryParse(parts[2], out int held) ? held : 1);
                    break;
                case "type":
                    if (target == null) Console.WriteLine("no object " + (parts.Length > 1 ? parts[1] : ""));
                    else Host.Type(target, parts.Length > 2 ? parts[2] : string.Empty);
                    break;
                case "key":
                    // Parsing ignores case, so "return" and "Return" give the same KeyCode.
                    if (parts.Length > 1 && Enum.TryParse(parts[1], true, out KeyCode key)) Host.Key(key);
                    else Console.WriteLine("unknown key");
                    break;
                case "wait":
                    // wait falls back to 1 frame when its count is missing or not an integer. A
                    // negative count acts as no wait, because the main loop only counts down
                    // values above 0.
                    return parts.Length > 1 && int.TryParse(parts[1], out int frames) ? frames : 1;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("commands: screen, click PATH, drag PATH DX DY, hold PATH N, type PATH TEXT, key KEYCODE, wait N, quit");
                    break;
            }
            // Every command except wait returns 0, so the next command can be taken on the next
            // frame.
            return 0;
        }
    }
}
