using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client;
using Client.NativePlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Reason = Client.NativePlugin.MediaLibrary.ePickImageFinishReason;

/// <summary>
/// The Windows plug-ins through Client.NativePlugins, on the native and plug-in stand-ins.
/// </summary>
public class PluginTests
{
    /// <summary>
    /// Setting the variable to null removes it, in finally, so a failing action does not leave it
    /// set for later tests.
    /// </summary>
    private static void With(string name, string value, Action action)
    {
        Environment.SetEnvironmentVariable(name, value);
        try
        {
            action();
        }
        finally
        {
            Environment.SetEnvironmentVariable(name, null);
        }
    }

    private static string Png(Sandbox sandbox, string name, int width, int height)
    {
        // The 8-byte PNG signature, chunk length 13 and IHDR, then width and height big-endian:
        // reversing BitConverter's bytes on a little-endian machine turns 300 into 00 00 01 2C.
        // That makes 24 bytes, the least LoadImage accepts.
        var bytes = new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }
            .Concat(BitConverter.GetBytes(width).Reverse()).Concat(BitConverter.GetBytes(height).Reverse()).ToArray();
        return Write(sandbox, name, bytes);
    }

    private static string Write(Sandbox sandbox, string name, byte[] bytes)
    {
        string path = Path.Combine(sandbox.Dir("photos"), name);
        File.WriteAllBytes(path, bytes);
        return path;
    }

    private static string Pick(string paths)
    {
        string result = null;
        // The file panel's answer is a '|'-separated path list; the result is the finish reason
        // and the texture size, or none without a texture.
        With("STUB_OPENFILEPANEL_PATHS", paths, () => NativePlugins.mediaLibrary.PickImage(MediaLibrary.eImageSource.ALBUM, 1,
            (r, t) => result = r + " " + (t == null ? "none" : t.width + "x" + t.height)));
        return result;
    }

    private static string Select(string paths, bool multiselect)
    {
        string result = null;
        With("STUB_OPENFILEPANEL_PATHS", paths, () => NativePlugins.mediaLibrary.SeletePhoto(
            urls => result = string.Join(" ", urls), code => result = "fail " + code, multiselect));
        return result;
    }

    private static string Pressed(string button, Action<SystemDialog.MessageParams> show)
    {
        string ran = "none";
        // Each of the three actions records its index, and none stays if no action ran.
        With("STUB_MESSAGEBOX_ANSWER", button, () => show(new SystemDialog.MessageParams(() => ran = "0", () => ran = "1", () => ran = "2")));
        return ran;
    }

    /// <summary>
    /// Records every function name before the base call runs, so the test sees what QuitApp calls.
    /// </summary>
    private class RecordingDevice : Device
    {
        public readonly List<string> Calls = new List<string>();

        public override string CallClientFun(string funName, Dictionary<string, string> args = null)
        {
            Calls.Add(funName);
            return base.CallClientFun(funName, args);
        }
    }

    [Fact]
    public void DeviceReportsThePcAndQuitsThePlayer()
    {
        using (new Sandbox())
        {
            ManagerCenter.Singleton.Init(Global.strMethodName, false);
            Device device = NativePlugins.device;
            EngineHost.RegisterScene("next", () => { });
            SceneManager.LoadScene("next");

            // Loading another scene keeps the same device instance.
            Assert.Same(device, NativePlugins.device);
            Assert.Equal("PC", device.GetChannel());
            Assert.Equal(Environment.MachineName, device.GetDeviceName());
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, device.GetIdentifier());
            // Total memory is the system memory in megabytes with an MB suffix.
            Assert.Equal(SystemInfo.systemMemorySize + "MB", device.GetTotalMemory());
            // On the PC model CallClientFun answers an empty string.
            Assert.Equal("", device.CallClientFun("f"));
            device.QuitApp();
            Assert.True(EngineHost.QuitRequested);
        }
    }

    [Fact]
    public void CallClientFunBuildsTheRequestAndTheNativeModelHandsBack()
    {
        using (new Sandbox())
        {
            // The Native model makes CallClientFun return the request as JSON and QuitApp call
            // backToNative instead of quitting.
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "settings.json"), "{\"model\": \"Native\"}");
            ManagerCenter.Singleton.Init(Global.strMethodName, false);
            var device = new GameObject("device").AddComponent<RecordingDevice>();

            Assert.Equal("{\"funName\":\"f\",\"params\":{\"a\":\"1\",\"b\":\"2\"}}", device.CallClientFun("f", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }));
            // Without arguments the request has no params member.
            Assert.Equal("{\"funName\":\"g\"}", device.CallClientFun("g"));
            device.QuitApp();
            Assert.Equal("backToNative", device.Calls.Last());
            Assert.False(EngineHost.QuitRequested);
        }
    }

    [Fact]
    public void DialogRunsTheActionOfTheAnsweredButton()
    {
        using (new Sandbox())
        {
            // Cancel is the second button, so the second action runs.
            Assert.Equal("1", Pressed("Cancel", p => NativePlugins.systemDialog.ShowDialog("Title", "Leave?", "OK", "Cancel", p)));
        }
    }

    [Fact]
    public void EachDialogMapsItsButtonsToItsActions()
    {
        using (new Sandbox())
        {
            SystemDialog dialog = NativePlugins.systemDialog;
            Action<SystemDialog.MessageParams> rate = p => dialog.ShowRateUsPopUP("t", "m", "rate", "remind", "declined", p);
            // In the rate popup Yes, No and Cancel run actions 0, 1 and 2, and OK also runs 2.
            Assert.Equal("0", Pressed("Yes", rate));
            Assert.Equal("1", Pressed("No", rate));
            Assert.Equal("2", Pressed("Cancel", rate));
            Assert.Equal("2", Pressed("OK", rate));
            // No answer runs the first action; an answer the dialog does not offer runs none.
            Assert.Equal("0", Pressed(null, p => dialog.ShowDialog("t", "m", "ok", "no", p)));
            Assert.Equal("none", Pressed("Yes", p => dialog.ShowDialog("t", "m", "ok", "no", p)));
            Assert.Equal("0", Pressed("OK", p => dialog.ShowMessage("t", "m", "ok", p)));
            Assert.Equal("none", Pressed("Cancel", p => dialog.ShowMessage("t", "m", "ok", p)));
        }
    }

    [Fact]
    public void SystemCallbackRunsTheCodesActionOnceAndAddParamFillsFreeSlots()
    {
        using (new Sandbox())
        {
            // A dialog added directly to a GameObject, so OnSystemCallback can be called by hand.
            var dialog = new GameObject("dialog").AddComponent<SystemDialog>();
            var ran = new List<string>();
            Func<string, string> answer = code =>
            {
                ran.Clear();
                // The null is skipped and the fourth action finds no free slot, so a, b and c fill
                // the three slots and d is dropped.
                dialog.ShowDialog("t", "m", "y", "n", SystemDialog.MessageParams.Params
                    .AddParam(() => ran.Add("a")).AddParam(null).AddParam(() => ran.Add("b")).AddParam(() => ran.Add("c")).AddParam(() => ran.Add("d")));
                dialog.OnSystemCallback(code);
                dialog.OnSystemCallback(code);
                return string.Concat(ran);
            };

            // Codes 0 to 2 run a, b and c, 3 and 4 run a and b again, 5 runs a, and 6, -1 and a
            // non-number run nothing; the second callback with the same code never runs anything
            // more.
            Assert.Equal(new[] { "a", "b", "c", "a", "b", "a", "", "", "" }, new[] { "0", "1", "2", "3", "4", "5", "6", "-1", "x" }.Select(answer));

            // A callback that shows a follow-up dialog leaves that dialog's callbacks in place.
            ran.Clear();
            dialog.ShowMessage("t", "m", "ok", new SystemDialog.MessageParams(() => dialog.ShowMessage("t", "again", "ok", new SystemDialog.MessageParams(() => ran.Add("again")))));
            // The first 5 runs the outer action, which shows the follow-up dialog; the second 5
            // runs the follow-up's action once.
            dialog.OnSystemCallback("5");
            dialog.OnSystemCallback("5");
            Assert.Equal(new[] { "again" }, ran);
        }
    }

    [Fact]
    public void PickedPhotoBecomesATextureAndUploadsToTheServer()
    {
        using (var sandbox = new Sandbox())
        {
            string data = sandbox.Dir("data");
            sandbox.Serve(data);
            ManagerCenter.Singleton.Init(Global.strMethodName, false);
            string path = Png(sandbox, "cat.png", 300, 200);

            // Picking the 300x200 PNG gives SELECTED and a texture of that size.
            Assert.Equal("SELECTED 300x200", Pick(path));

            string result = null;
            NativePlugins.mediaLibrary.UploadImage(File.ReadAllBytes(path), "u1.png", "token", (ok, text) => result = ok + " " + text);
            Assert.True(Sandbox.RunUntil(() => result != null));
            Assert.StartsWith("True", result);
            // The upload succeeds, the server's answer names the key, and the stored file has the
            // same bytes.
            Assert.Contains("\"key\": \"u1.png\"", result);
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Path.Combine(data, "uploads", "u1.png")));
        }
    }

    [Fact]
    public void PickingTakesJpegSizesAndFailsWithoutAnImage()
    {
        using (var sandbox = new Sandbox())
        {
            // SOI, an APP0 segment of length 4 skipped from offset 2 to 8, then SOF0 with height
            // 0x0030 = 48 and width 0x0040 = 64; the 16 zero bytes keep the marker inside
            // LoadImage's scan, which needs nine bytes after it.
            var jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0, 0xFF, 0xC0, 0, 17, 8, 0, 48, 0, 64 }.Concat(new byte[16]).ToArray();
            Assert.Equal("SELECTED 64x48", Pick(Write(sandbox, "a.JPG", jpeg)));
            Assert.Equal("FAILED none", Pick(null));
            // No path, 40 zero bytes that are neither PNG nor JPEG, and a missing file all give
            // FAILED without a texture.
            Assert.Equal("FAILED none", Pick(Write(sandbox, "bad.png", new byte[40])));
            Assert.Equal("FAILED none", Pick(Path.Combine(sandbox.Root, "gone.png")));
        }
    }

    [Fact]
    public void SelectedPhotosComeAsFileUrlsInOrder()
    {
        using (var sandbox = new Sandbox())
        {
            // The gif file holds PNG bytes but its extension leaves it out; "b 1.png" has a space
            // that AbsoluteUri escapes as %20.
            string a = Png(sandbox, "b 1.png", 1, 1), b = Png(sandbox, "a.jpeg", 1, 1), gif = Png(sandbox, "c.gif", 1, 1);

            // Multiselect keeps the given order without the gif; single select takes only the
            // first path.
            Assert.Equal(new Uri(a).AbsoluteUri + " " + new Uri(b).AbsoluteUri, Select(a + "|" + gif + "|" + b, true));
            Assert.Equal(new Uri(b).AbsoluteUri, Select(b + "|" + a, false));
            Assert.Equal("fail " + (int)Reason.FAILED, Select(null, true));
            // A list with only the gif fails like no list at all.
            Assert.Equal("fail " + (int)Reason.FAILED, Select(gif, true));
        }
    }

    [Fact]
    public void UploadToNoServerReportsFailure()
    {
        using (new Sandbox())
        {
            ManagerCenter.Singleton.Init(Global.strMethodName, false);
            string result = null;
            // Nothing is served here, so the upload reports False.
            NativePlugins.mediaLibrary.UploadImage(new byte[] { 1 }, "k", "t", (ok, text) => result = ok + " " + text);
            Assert.True(Sandbox.RunUntil(() => result != null));
            Assert.StartsWith("False ", result);
        }
    }

    [Fact]
    public void FileDialogsAnswerTheChosenPathOrCancel()
    {
        // Buffers of 260 NUL characters, with structSize set to the marshalled size.
        var open = new OpenFileDlg { file = new string('\0', 260), maxFile = 260, title = "Open" };
        var save = new SaveFileDlg { file = new string('\0', 260), maxFile = 260, title = "Save" };
        open.structSize = System.Runtime.InteropServices.Marshal.SizeOf(open);
        save.structSize = System.Runtime.InteropServices.Marshal.SizeOf(save);
        bool opened = false, saved = false;
        With("STUB_FILEDIALOG_PATH", "/tmp/dir/é.txt", () =>
        {
            opened = OpenFileDialog.GetOpenFileName(open);
            saved = SaveFileDialog.GetSaveFileName(save);
        });

        // Each dialog returns true and the chosen path, non-ASCII character included.
        Assert.Equal((true, "/tmp/dir/é.txt"), (opened, open.file));
        Assert.Equal((true, "/tmp/dir/é.txt"), (saved, save.file));
        // Without the variable both dialogs return false.
        Assert.False(OpenFileDialog.GetOpenFileName(open));
        Assert.False(SaveFileDialog.GetSaveFileName(save));
    }
}
