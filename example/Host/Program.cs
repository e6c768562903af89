/*
 * Runs the launcher on a console. It builds the launcher scene, then runs frames until the host
 * reports a quit request, passing each frame the time that really passed. After each frame it
 * prints only the panel lines that differ from the previous frame. It then applies the lines that
 * a background thread has read from the console and handed over through a locked queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays Unity's part for the launcher: loads its scene, runs frames, prints what the shown
    /// panels display when it changes and clicks the button whose name is typed.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // PathUtils.PersistentDataPath and the paths built from it, such as the temp folder
            // and the updated resources, all end up under the executable's folder.
            Application.persistentDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
            LogUtils.showLogFlag = true;
            Scenes.BuildLauncher();
            Console.WriteLine("Type a shown button's name to click it, or quit to close the player.");

            // Both the reader thread and the frame loop use this queue, so every access to it is
            // made under lock(typed).
            var typed = new Queue<string>();
            // IsBackground lets the process end even while this thread is blocked in ReadLine.
            new Thread(() =>
            {
                string line;
                // ReadLine returns null at the end of input, which ends this thread; the frame
                // loop keeps running.
                while ((line = Console.ReadLine()) != null)
                {
                    lock (typed)
                    {
                        typed.Enqueue(line.Trim());
                    }
                }
            }) { IsBackground = true }.Start();

            // The previous frame's description starts empty, so the first frame prints every line.
            string shown = string.Empty;
            var clock = Stopwatch.StartNew();
            while (!EngineHost.QuitRequested)
            {
                // This is the time since the last Restart; the first frame gets only the time
                // since StartNew.
                float deltaTime = (float)clock.Elapsed.TotalSeconds;
                clock.Restart();
                EngineHost.Frame(deltaTime);
                string now = Scenes.Describe();
                foreach (var line in now.Split('\n'))
                {
                    // A line is printed only when it was not shown last frame. For example, if
                    // progress moves from 40% to 50%, the whole loading line changes and is
                    // printed again.
                    if (line.Length > 0 && !shown.Split('\n').Contains(line))
                    {
                        Console.WriteLine(line);
                    }
                }
                shown = now;
                // Typed lines are applied after Describe, so the effect of a click appears in the
                // next frame's output.
                lock (typed)
                {
                    while (typed.Count > 0)
                    {
                        string name = typed.Dequeue();
                        // The match is exact after Trim, so "Quit" is tried as a button name.
                        if (name == "quit")
                        {
                            Application.Quit();
                        }
                        else if (!Scenes.Click(name))
                        {
                            Console.WriteLine("No shown button is named " + name);
                        }
                    }
                }
                // The pause keeps the loop from spinning between frames.
                Thread.Sleep(15);
            }
            return 0;
        }
    }
}
