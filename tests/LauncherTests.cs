/*
 * Runs the launcher scene against an update server that serves a sandbox folder, and follows the
 * update flow through the panels it opens. Each test writes version entries and their files with
 * Sandbox.Entry, serves them, builds the launcher, then waits with Sandbox.RunUntil for text in
 * Scenes.Describe and answers prompts with Scenes.Click. A test knows the downloaded script has
 * started when the sandbox has counted its Start log line. Between launches EngineHost.Reset
 * clears the engine state while the downloaded files stay, which lets a test check what a later
 * launch does with them.
 */
using System.IO;
using System.Linq;
using System.Text;
using Host;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The launcher's update flow, from Lancher as the example's scene joins it, against the update server stand-in.
/// </summary>
public class LauncherTests
{
    /// <summary>
    /// Maps the asset name Start to a path; a started launcher exposes it through RAssetMap.
    /// </summary>
    private static readonly byte[] ResourceInfo = Encoding.UTF8.GetBytes("{\"Start\": \"scenes/start\"}");

    private static bool ScriptStarted(Sandbox sandbox)
    {
        // The script writes this line when it starts; the update test waits for a second one after
        // relaunching.
        return sandbox.Count("HotFix.Main Start") > 0;
    }

    [Fact]
    public void NoNewVersionStartsTheScriptAtOnce()
    {
        using (var sandbox = new Sandbox())
        {
            // Nothing is served, so no newer version exists and the script and resourceinfo come
            // from streaming assets.
            sandbox.Serve(sandbox.Dir("data"));
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "HotFix.bytes"), Sandbox.Script);
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "resourceinfo"), ResourceInfo);
            // Cached prefs without a last user: the check goes on without a mobile.
            PlayerPrefs.SetString("AIStudent.SystemPrefs", "{}");
            Scenes.BuildLauncher();

            Assert.True(Sandbox.RunUntil(() => ScriptStarted(sandbox)));
            Assert.Equal(1, sandbox.Count("HotFix.Main Awake on Main"));
            Assert.Equal("scenes/start", ManagerCenter.Singleton.Get<RAssetMap>().Assets["Start"]);
            // No panel is left open once the script has started.
            Assert.Equal("", Scenes.Describe());
        }
    }

    [Fact]
    public void OptionalReinstallOpensTheSetupOrGoesOnToTheResourceUpdate()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            Sandbox.Entry(data, "2.3.0", 1, 0);
            Sandbox.Entry(data, "2.2.1", 3, 0, ("HotFix.bytes", Sandbox.Script));
            sandbox.Serve(data);
            Scenes.BuildLauncher();

            // The 2.3.0 entry shows its release notes with the update-later button; clicking
            // update opens its setup URL, and exit goes on to 2.2.1's resource update.
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("【新版本2.3.0说明】")));
            Assert.Contains("notes of 2.3.0 | 稍后升级", Scenes.Describe());
            Assert.True(Scenes.Click("UpdateBtn"));
            // The space in the setup file name is escaped as %20, and only this one URL is opened.
            Assert.Equal("http://setup.test/client%202.3.0.exe", EngineHost.OpenedURLs.Single());
            Assert.True(Scenes.Click("ExitBtn"));
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("[HotfixUpdatePanel]")));
            Assert.DoesNotContain("ReleaseUpdatePanel", Scenes.Describe());
        }
    }

    [Fact]
    public void ForcedReinstallOnlyQuits()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            Sandbox.Entry(data, "2.3.0", 2, 1);
            sandbox.Serve(data);
            Scenes.BuildLauncher();

            // With the entry numbers 2 and 1 the only choice shown is to exit the application, and
            // exit quits the player.
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("退出应用")));
            Scenes.Click("ExitBtn");
            Assert.True(EngineHost.QuitRequested);
        }
    }

    [Fact]
    public void ResourceUpdateDownloadsChangedFilesOnceThenStarts()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            // 3 MiB of zeros in a subfolder, plus the script and resourceinfo.
            Sandbox.Entry(data, "2.2.1", 3, 0, ("HotFix.bytes", Sandbox.Script), ("resourceinfo", ResourceInfo), ("sub/big.bin", new byte[3 * 1048576]));
            sandbox.Serve(data);
            Scenes.BuildLauncher();
            // The first launch shows a file-size prompt; Cancel quits without downloading.
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("文件大小：")));
            Scenes.Click("Cancel");
            Assert.True(EngineHost.QuitRequested);

            EngineHost.Reset();
            Scenes.BuildLauncher();
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("[HotfixUpdatePanel]")));
            // The relaunch shows the total in MB with two decimals: 3145728 bytes plus both small
            // files, divided by 1048576, is just above 3.00.
            Assert.Contains(string.Format("{0:N2}MB", (3 * 1048576 + Sandbox.Script.Length + ResourceInfo.Length) / 1048576f), Scenes.Describe());
            var slider = Object.FindObjectOfType<UnityEngine.UI.Slider>();
            Scenes.Click("Confirm");
            Assert.True(Sandbox.RunUntil(() => ScriptStarted(sandbox)));

            // The progress slider ends at 1 within three decimals once every file is in.
            Assert.Equal(1f, slider.value, 3);
            Assert.Equal(Sandbox.Script, File.ReadAllBytes(Path.Combine(MethodManager.ResourcePath, "HotFix.bytes")));
            Assert.Equal(3 * 1048576, new FileInfo(Path.Combine(MethodManager.ResourcePath, "sub", "big.bin")).Length);
            // version.json lists each downloaded file by its path relative to the resource folder.
            var listed = JsonMapper.ToObject<ResInfo[]>(File.ReadAllText(Path.Combine(MethodManager.ResourcePath, "version.json")));
            Assert.Equal(new[] { "HotFix.bytes", "resourceinfo", "sub/big.bin" }, listed.Select(r => r.name).OrderBy(n => n, System.StringComparer.Ordinal));
            Assert.Equal("2.2.1", GameConfig.Singleton.Version);

            // A third launch against the same server finds nothing changed and starts the script
            // without one more download.
            int downloads = sandbox.Count("LogDownloadStarted");
            EngineHost.Reset();
            Scenes.BuildLauncher();
            Assert.True(Sandbox.RunUntil(() => sandbox.Count("HotFix.Main Start") == 2));
            Assert.Equal(downloads, sandbox.Count("LogDownloadStarted"));
        }
    }

    [Fact]
    public void FailedResourceListIsTriedFiveTimesThenRetryStartsOver()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            Sandbox.Entry(data, "2.2.1", 3, 0);
            // entry.json is rewritten so the resource list URL points at a path the server does
            // not have; Serve returns the server's base URL.
            File.WriteAllText(Path.Combine(data, "2.2.1", "entry.json"), "{\"updateType\": 3, \"launchType\": 0, \"resourceUrl\": \"" + sandbox.Serve(data) + "/missing/resourcelist.json\"}");
            Scenes.BuildLauncher();

            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("重试")));
            // Five attempts at the list fail before the retry prompt; Confirm starts over and
            // fails five more times, ten in all.
            Assert.Equal(5, sandbox.Count("LogDownloadFail"));
            Scenes.Click("Confirm");
            Assert.True(Sandbox.RunUntil(() => sandbox.Count("LogDownloadFail") == 10));
        }
    }

    [Fact]
    public void FileWithWrongMd5GoesStraightToThePrompt()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            Sandbox.Entry(data, "2.2.1", 3, 0, ("resourceinfo", ResourceInfo));
            sandbox.Serve(data);
            Scenes.BuildLauncher();
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("文件大小：")));

            // Changing the served file after the list was read makes its MD5 differ from the
            // listed one.
            File.WriteAllText(Path.Combine(data, "2.2.1", "files", "resourceinfo"), "changed after the list was read");
            Scenes.Click("Confirm");
            Assert.True(Sandbox.RunUntil(() => Scenes.Describe().Contains("重试")));
            // A single failed check leads to the retry prompt without retrying, and the bad file
            // is not kept.
            Assert.Equal(1, sandbox.Count("LogDownloadFail"));
            Assert.False(File.Exists(Path.Combine(MethodManager.ResourcePath, "resourceinfo")));
        }
    }
}
