/*
 * Gives each test an isolated Unity environment: the constructor resets the engine host, points
 * persistent data and StreamingAssets at fresh folders under a unique temp root, writes an empty
 * version list and a settings file, and subscribes to the log. A test can call Serve to launch a
 * Python update server on a data folder built with Entry, which rewrites the settings to that
 * server's URL. OnLog fills Logs and Count reads it, both under one lock. Dispose unsubscribes,
 * clears LogUtils, kills any server and resets the engine host again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine, persistent data and StreamingAssets for one test; collects the log messages.
/// </summary>
public sealed class Sandbox : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps two sandboxes from sharing folders; the "N" format drops the
    /// hyphens.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "clienttest-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Logs = new List<string>();
    private UpdateServer mServer;

    /// <summary>
    /// The default URL is port 9 on loopback, so network calls made before Serve go nowhere useful.
    /// </summary>
    public Sandbox(string apiUrl = "http://127.0.0.1:9")
    {
        EngineHost.Reset();
        LogUtils.showLogFlag = true;
        Application.persistentDataPath = Dir("persistent");
        Application.streamingAssetsPath = Dir("streaming");
        // The StreamingAssets version list starts as an empty JSON array.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "version.json"), "[]");
        Settings(apiUrl);
        // Dispose removes this handler; without that, later sandboxes would keep adding to this
        // list.
        Application.logMessageReceived += OnLog;
    }

    public string Dir(string name)
    {
        // CreateDirectory returns the existing folder if it is already there, so calling Dir twice
        // with one name gives the same full path.
        return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
    }

    public void Settings(string apiUrl)
    {
        // The upload URL is the API URL plus "/upload"; apiUrl is pasted into the JSON unescaped,
        // so it must not contain quotes or backslashes.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "settings.json"),
            "{\"ApiURL\": \"" + apiUrl + "\", \"UploadURL\": \"" + apiUrl + "/upload\", \"model\": \"Unity\"}");
    }

    /// <summary>
    /// Starts the update server stand-in on dataDir and points the settings at it.
    /// </summary>
    public string Serve(string dataDir)
    {
        // Only one server is held; a second Serve replaces mServer, and Dispose kills only the
        // last one.
        mServer = new UpdateServer(dataDir);
        Settings(mServer.Url);
        return mServer.Url;
    }

    /// <summary>
    /// An entry of the server's data folder; files are name/content pairs.
    /// </summary>
    public static void Entry(string dataDir, string version, int updateType, int launchType, params (string name, byte[] bytes)[] files)
    {
        string dir = Directory.CreateDirectory(Path.Combine(dataDir, version)).FullName;
        // Doubled braces are literal JSON braces; the version fills {2} in both the setup URL and
        // the notes, so "2.2.1" gives "notes of 2.2.1".
        File.WriteAllText(Path.Combine(dir, "entry.json"), string.Format(
            "{{\"updateType\": {0}, \"launchType\": {1}, \"setupUrl\": \"http://setup.test/client {2}.exe\", \"dec\": \"notes of {2}\"}}", updateType, launchType, version));
        foreach (var file in files)
        {
            // Files land in <dataDir>/<version>/files/<name>, and the subfolders of a name
            // containing slashes are created first.
            string path = Path.Combine(dir, "files", file.name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, file.bytes);
        }
    }

    public static byte[] Script
    {
        // Reads the script assembly copied to the test output under data/2.2.1/files, and reads it
        // again on every access.
        get { return File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "2.2.1", "files", "HotFix.bytes")); }
    }

    public static string RepoFile(string relative)
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        // Walks up from the test output folder until the relative path exists beneath it, so
        // repository files resolve wherever the build output sits.
        while (!File.Exists(Path.Combine(dir.FullName, relative)))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, relative);
    }

    /// <summary>
    /// Runs frames until the condition holds; false after about ten seconds.
    /// </summary>
    public static bool RunUntil(Func<bool> condition)
    {
        // Each pass runs one frame before checking, so even an already true condition costs one
        // frame; the 2 ms sleep lets background threads and the server progress.
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 10)
        {
            EngineHost.Frame();
            if (condition())
            {
                return true;
            }
            Thread.Sleep(2);
        }
        return false;
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        // The log callback can arrive from other threads, so adding and counting share this lock.
        lock (Logs)
        {
            Logs.Add(condition);
        }
    }

    public int Count(string part)
    {
        lock (Logs)
        {
            return Logs.FindAll(l => l.Contains(part)).Count;
        }
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        LogUtils.Clear();
        mServer?.Dispose();
        EngineHost.Reset();
    }
}

/// <summary>
/// The update server stand-in (stubs/update_server.py) on a free loopback port.
/// </summary>
public sealed class UpdateServer : IDisposable
{
    private readonly Process mProcess;
    public readonly string Url;

    public UpdateServer(string dataDir)
    {
        // Port 0 lets the operating system pick a free port; the script path is found by
        // RepoFile's upward search.
        mProcess = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --data \"{1}\" --port 0", Sandbox.RepoFile("stubs/update_server.py"), dataDir))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        // Standard error is read and dropped so that a full pipe cannot stall the server.
        mProcess.ErrorDataReceived += (sender, e) => { };
        mProcess.BeginErrorReadLine();
        string line = mProcess.StandardOutput.ReadLine();
        Url = line.Substring(line.IndexOf("http"));
    }

    public void Dispose()
    {
        mProcess.Kill();
        // Waiting for exit releases the port and files before the next test starts.
        mProcess.WaitForExit();
    }
}
