/*
 * Tests the rules the update flow rests on, with managers started through ManagerCenter.Init as
 * the program does. Each test takes a Sandbox, writes any local version list or server entry
 * first, then starts the managers and calls VersionUpgradeManager, ResourceData or DownLoadManager
 * directly. Only the download test starts a real server and waits for its callbacks by running
 * frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The managers as the program starts them, and the rules the update flow rests on.
/// </summary>
public class UpdateRulesTests
{
    private static void StartManagers()
    {
        ManagerCenter.Singleton.Init(Global.strMethodName, false);
    }

    [Fact]
    public void InitStartsEveryManagerWithTheShippedSettings()
    {
        using (new Sandbox())
        {
            // Uses the StreamingAssets copied to the test output instead of the sandbox folder, so
            // the shipped settings are read.
            Application.streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
            StartManagers();

            Assert.Equal(GameConfig.methodName, MethodManager.Singleton.GetMethodName());
            Assert.NotNull(GameConfig.Singleton.ApiURL);
            Assert.Equal(GameModel.Unity, GameConfig.Singleton.GetModel());
            Assert.NotNull(DownLoadManager.Singleton);
            Assert.NotNull(ManagerCenter.Singleton.Get<RAssetMap>());
            Assert.NotNull(ManagerCenter.Singleton.Get<TimerManager>());
            Assert.NotNull(VersionUpgradeManager.Singleton);
            Assert.True(Directory.Exists(PathUtils.TempPath));
            // Init starts the managers but no script domain; MethodManager.Init creates that
            // separately.
            Assert.Null(MethodManager.Singleton.AppDomain);
        }
    }

    [Fact]
    public void GetNeedUpdateQueuesNewAndChangedFilesIgnoringMd5Case()
    {
        using (new Sandbox())
        {
            // The local version list is written before the managers start so that they find it.
            FileUtils.WriteAllText(Path.Combine(MethodManager.ResourcePath, "version.json"),
                "[{\"name\":\"a\",\"md5\":\"ab12\",\"size\":1},{\"name\":\"b\",\"md5\":\"00\",\"size\":1}]");
            StartManagers();

            // "a" matches despite the md5 case; "b" differs in md5; "c" is absent locally; so the
            // queue is b then c, in input order.
            var queue = VersionUpgradeManager.Singleton.GetNeedUpdate(new List<ResInfo> { new ResInfo("a", "AB12", 1), new ResInfo("b", "11", 1), new ResInfo("c", "x", 1) });
            Assert.Equal(new[] { "b", "c" }, queue.Select(r => r.name));
        }
    }

    [Fact]
    public void GetUpdateTakesTheFirstReleaseAndOnlyHotFixesOfThisMainVersion()
    {
        using (new Sandbox())
        {
            StartManagers();
            var manager = VersionUpgradeManager.Singleton;
            // With no update info set, nothing is offered and no new version is reported.
            Assert.Null(manager.GetUpdate(false));
            Assert.False(manager.HaveNewVersion);

            manager.SetUpdateInfo(new List<UpdateData>
            {
                new UpdateData { updateType = 3, version = "2.3.1" },
                new UpdateData { updateType = 3, version = "2.2.5" },
                new UpdateData { updateType = 2, version = "2.4.0" },
                new UpdateData { updateType = 1, version = "2.3.0" },
            });
            // With version 2.2.0, a hot fix (type 3) counts only within 2.2, so 2.3.1 is skipped
            // and 2.2.5 taken; for false, the first other entry, 2.4.0, is taken ahead of 2.3.0.
            Assert.Equal("2.2.5", manager.GetUpdate(true).version);
            Assert.Equal("2.4.0", manager.GetUpdate(false).version);
            Assert.True(manager.HaveNewVersion);
        }
    }

    [Fact]
    public void ResourceDataUpdateAppendsOrOverwritesByExactNameAndSavesEachTime()
    {
        using (new Sandbox())
        {
            StartManagers();
            var data = new ResourceData();
            data.Load(GameConfig.methodName);
            string saved = Path.Combine(MethodManager.ResourcePath, "version.json");

            // Every Update rewrites version.json at once; names match exactly, so "a" is
            // overwritten in place and "A" is appended.
            data.Update(new ResInfo("a", "1", 1));
            Assert.Contains("\"a\"", File.ReadAllText(saved));
            data.Update(new ResInfo("a", "2", 2));
            data.Update(new ResInfo("A", "3", 3));
            var listed = LitJson.JsonMapper.ToObject<ResInfo[]>(File.ReadAllText(saved));
            Assert.Equal(new[] { "a:2:2", "A:3:3" }, listed.Select(r => r.name + ":" + r.md5 + ":" + r.size));
        }
    }

    [Fact]
    public void UpdateResourceRefusesNamesOutsideTheResourceFolder()
    {
        using (new Sandbox())
        {
            StartManagers();
            VersionUpgradeManager.Singleton.SetUpdateInfo(new List<UpdateData> { new UpdateData { updateType = 3, version = "2.2.1", resourceUrl = "http://127.0.0.1:9/r/list.json" } });
            string failed = null;
            // The name climbs out of the resource folder, so the failure callback gets the joined
            // URL and the version stays 2.2.0.
            VersionUpgradeManager.Singleton.UpdateResource(new Queue<ResInfo>(new[] { new ResInfo("../evil", "00", 1) }), "2.2.1", null, url => failed = url, null);

            Assert.Equal("http://127.0.0.1:9/r/../evil", failed);
            Assert.Equal("2.2.0", GameConfig.Singleton.Version);
        }
    }

    [Fact]
    public void DownLoadManagerFailsOnAWrongMd5OrAMissingFile()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            byte[] bytes = Encoding.UTF8.GetBytes("payload");
            Sandbox.Entry(data, "2.2.1", 3, 0, ("f.bin", bytes));
            string url = sandbox.Serve(data) + "/2.2.1/f.bin";
            StartManagers();
            // The expected MD5 as upper-case hex without dashes.
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(bytes)).Replace("-", "");
            var results = new List<string>();

            // Three downloads: the right md5 succeeds with the 7 payload bytes, a wrong md5 fails,
            // and a missing path fails with its own URL.
            DownLoadManager.Singleton.HttpDownLoad(url, (u, b) => results.Add("ok " + b.Length), u => results.Add("fail"), null, md5);
            DownLoadManager.Singleton.HttpDownLoad(url, (u, b) => results.Add("ok"), u => results.Add("fail"), null, "0123");
            DownLoadManager.Singleton.HttpDownLoad(url + "x", (u, b) => results.Add("ok"), u => results.Add("fail " + u.EndsWith("x")));
            Assert.True(Sandbox.RunUntil(() => results.Count == 3));
            // Callbacks can arrive in any order, so the results are sorted before comparing.
            Assert.Equal(new[] { "fail", "fail True", "ok 7" }, results.OrderBy(r => r));
        }
    }
}
