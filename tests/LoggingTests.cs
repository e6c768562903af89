using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// LogUtils with its adapters and files, and the ShowLog window on the GUI stand-in.
/// </summary>
public class LoggingTests : IDisposable
{
    // Fixed at LogUtils' first use, which a shared test process does not know beforehand.
    private static readonly string Folder = (string)typeof(LogUtils).GetField("m_sLogStorePath_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    /// <summary>
    /// For example the errors go to Error.log in that folder.
    /// </summary>
    private static string FileOf(LogType type) => Path.Combine(Folder, type + ".log");

    /// <summary>
    /// A missing file reads as empty, so checks on it fail instead of throwing.
    /// </summary>
    private static string Text(LogType type) => File.Exists(FileOf(type)) ? File.ReadAllText(FileOf(type)) : "";

    // Lines of the type's files written since then: a message may have moved a full file aside.
    private static IEnumerable<string> Lines(LogType type, DateTime since) =>
        new DirectoryInfo(Folder).GetFiles(type + "*.log").Where(f => f.LastWriteTimeUtc >= since).SelectMany(f => File.ReadAllLines(f.FullName));

    private static string[] Drawn(string kind) => EngineHost.Drawn.Where(d => d.Kind == kind).Select(d => d.Text).ToArray();

    // Each LogUtils.Init (other tests' ManagerCenter.Init too) subscribes once more: Clear until a message is
    // no longer written (nor moves Warning.log aside), then Init once and listen on the console delegate.
    private static List<ConsoleLogData> Attach(ILogAdapter adapter)
    {
        bool written;
        Directory.CreateDirectory(Folder);
        do
        {
            LogUtils.Clear();
            int moved = Directory.GetFiles(Folder, "Warning_*").Length;
            string marker = Guid.NewGuid().ToString("N");
            Debug.LogWarning(marker);
            // Either outcome means some subscription still writes, so the loop clears again.
            written = Text(LogType.Warning).Contains(marker) || Directory.GetFiles(Folder, "Warning_*").Length != moved;
        }
        while (written);
        LogUtils.Init(adapter);
        var heard = new List<ConsoleLogData>();
        // heard.Add receives every message the delegate is given, in order.
        LogUtils.SetAddLogInConsoleDelegate(heard.Add);
        return heard;
    }

    public void Dispose()
    {
        // xUnit calls Dispose after each test, so no subscription of this test reaches the next.
        LogUtils.Clear();
    }

    [Fact]
    public void MessagesReachTheConsoleAndTheFileOfTheirType()
    {
        using (var sandbox = new Sandbox())
        {
            var heard = Attach(new AIStudentLogAdapter());
            string id = Guid.NewGuid().ToString("N");
            // One second back covers the coarse resolution of file write times.
            var since = DateTime.UtcNow.AddSeconds(-1);
            LogUtils.Log(id);
            LogUtils.LogWarning(id);
            LogUtils.LogError(id);
            LogUtils.LogException(id);

            // Each type has its own prefix; the exception gets the exception's name and FAULT in
            // front.
            var expected = new[] { (LogType.Log, "D/"), (LogType.Warning, "W/"), (LogType.Error, "E/"), (LogType.Exception, "System.Exception: FAULT/") };
            Assert.Equal(expected.Select(e => e.Item1), heard.Select(d => d.type));
            foreach (var (type, prefix) in expected)
            {
                // Each prefix is counted once in the sandbox's captured output, so only one
                // subscription is writing.
                Assert.Equal(1, sandbox.Count(prefix + "[ClientLog]:"));
                Assert.Contains(heard, d => d.log.StartsWith(prefix + "[ClientLog]:") && d.log.Contains(id + "\n"));
                // The file line carries the type in brackets before the same text that reached the
                // console.
                Assert.Contains(string.Format("[{0}] {1}[ClientLog]:", type, prefix), Lines(type, since).Single(l => l.Contains(id)));
            }
        }
    }

    [Fact]
    public void QuietFlagDropsLogAndWarningClearStopsAndNullMeansTheDefaultAdapter()
    {
        using (var sandbox = new Sandbox())
        {
            var heard = Attach(new AIStudentLogAdapter());
            // With the flag off, Log and Warning are dropped everywhere while Error still goes
            // through.
            LogUtils.showLogFlag = false;
            LogUtils.Log("quiet");
            LogUtils.LogWarning("quiet");
            LogUtils.LogError("loud");
            Assert.Equal(0, sandbox.Count("quiet"));
            Assert.Equal(LogType.Error, heard.Single().type);

            // After Clear an error reaches neither the list nor the file.
            LogUtils.Clear();
            string id = Guid.NewGuid().ToString("N");
            LogUtils.LogError(id);
            Assert.Single(heard);
            Assert.DoesNotContain(id, Text(LogType.Error));

            // Init(null) falls back to the default adapter, which uses the same E/ prefix.
            LogUtils.Init(null);
            LogUtils.SetAddLogInConsoleDelegate(heard.Add);
            LogUtils.LogError("default");
            Assert.StartsWith("E/[ClientLog]:", heard.Last().log);
        }
    }

    [Fact]
    public void AFailedWriteIsReportedOnceAndTheNextMessageIsWritten()
    {
        using (new Sandbox())
        {
            var heard = Attach(new AIStudentLogAdapter());
            string away = Folder + ".away";
            // Moving the folder away and putting a file at its path makes the next write fail.
            Directory.Move(Folder, away);
            File.WriteAllText(Folder, "a file where the log folder should be");
            try
            {
                LogUtils.LogError("unwritten");
            }
            finally
            {
                File.Delete(Folder);
                Directory.Move(away, Folder);
            }
            // The failed write shows up as one Exception entry after the Error it could not store.
            Assert.Equal(new[] { LogType.Error, LogType.Exception }, heard.Select(d => d.type).ToArray());
            Assert.Contains("IOException", heard[1].log);
            // The failure does not stop logging: with the folder back, the next error is written.
            LogUtils.LogError("written");
            Assert.Contains("written", Text(LogType.Error));
        }
    }

    [Fact]
    public void AFilePastOneMegabyteIsMovedAsideAndTheNextMessageStartsANewOne()
    {
        using (new Sandbox())
        {
            Attach(new AIStudentLogAdapter());
            var before = Directory.GetFiles(Folder, "Error_*.log");
            // One MiB of text pushes Error.log past one megabyte, so it is moved aside right after
            // this message.
            string big = new string('x', 1024 * 1024);
            LogUtils.LogError(big);
            string moved = Directory.GetFiles(Folder, "Error_*.log").Except(before).Single();
            Assert.Contains(big, File.ReadAllText(moved));
            // Error.log does not exist again until the next message.
            Assert.False(File.Exists(FileOf(LogType.Error)));
            LogUtils.LogError("next");
            // The new file starts with that message's line.
            Assert.Matches("^[^\n]* \\[Error\\] E/\\[ClientLog\\]:[^\n]*:next\n", Text(LogType.Error));
        }
    }

    [Fact]
    public void LogWindowShowsCollectedLinesInTheirColoursAndClears()
    {
        using (new Sandbox())
        {
            Attach(new AIStudentLogAdapter());
            Assert.NotNull(ShowLog.Singleton);
            LogUtils.Log("old");
            EngineHost.Frame();
            // The window starts closed, drawing only the ShowLog button.
            Assert.Equal(new[] { "ShowLog" }, Drawn("Button"));

            EngineHost.Click("ShowLog");
            EngineHost.Click("Clear");
            EngineHost.Frame();
            Assert.Equal(new[] { "ShowLog", "Clear", "X" }, Drawn("Button"));
            // Clear removes "old", so the open window shows no label.
            Assert.Empty(Drawn("Label"));

            LogUtils.Log("green");
            LogUtils.LogWarning("yellow");
            LogUtils.LogError("red");
            EngineHost.Frame();
            // While the window is open its toggle button reads HideLog.
            Assert.Equal("HideLog", Drawn("Button")[0]);
            var labels = EngineHost.Drawn.Where(d => d.Kind == "Label").ToList();
            // Labels are coloured by type: green for Log, yellow for Warning, red for Error.
            Assert.Equal(new[] { Color.green, Color.yellow, Color.red }, labels.Select(l => l.Color));
            Assert.All(labels, l => Assert.Matches("^[DWE]/\\[ClientLog\\]:.*:(green|yellow|red)$", l.Text));

            EngineHost.Click("X");
            EngineHost.Frame();
            // X takes effect during the pass that draws the window, so the closed state is checked
            // on the next pass.
            EngineHost.Frame();
            Assert.Equal(new[] { "ShowLog" }, Drawn("Button"));
        }
    }

    [Fact]
    public void LogWindowKeepsTheNewest200AndTheStackWhenNotFiltering()
    {
        using (new Sandbox())
        {
            Attach(new AIStudentLogAdapter());
            // filterStack is on by default.
            Assert.True(ShowLog.Singleton.filterStack);
            // 205 errors plus "whole" make 206; keeping the newest 200 drops n0 to n5, so the
            // first label is n6 and the last is "whole".
            for (int i = 0; i < 205; i++)
            {
                LogUtils.LogError("n" + i);
            }
            ShowLog.Singleton.filterStack = false;
            LogUtils.LogError("whole");
            EngineHost.Click("ShowLog");
            EngineHost.Frame();

            var labels = Drawn("Label");
            Assert.Equal(200, labels.Length);
            Assert.EndsWith(":n6", labels[0]);
            // With filterStack off the label keeps the stack trace lines after the message.
            Assert.Matches(":whole\n.*\\bat\\b", labels[199]);
        }
    }
}
