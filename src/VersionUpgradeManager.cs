/*
 * Checks the server for app and hot-update releases and downloads changed resource files.
 * ReqUpdateInfo posts device and account details and stores the returned entries, which GetUpdate
 * scans for a full-update or a matching hotfix entry. GetNeedUpdate compares server entries with
 * the local ResourceData record by name and MD5. UpdateResource then downloads that queue one file
 * at a time through DownLoadResource, writing and recording each file and reporting progress until
 * the queue empties and the new version is stored. The callbacks given to UpdateResource are kept
 * in fields shared by that download chain.
 */
using BestHTTP;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 更新服务器返回数据
/// </summary>
public class UpdateData
{
    public int updateType;
    public int launchType;
    public string version;
    public string setupUrl;
    public string resourceUrl;
    public string dec;
}

/// <summary>
/// 服务器返回的数据集
/// </summary>
public class UpdateDatas
{
    public int code;
    public string msg;
    public string requestId;
    public List<UpdateData> data;
}

public class VersionUpgradeManager : IManager
{
    private ResourceData datas;

    /// <summary>
    /// Update list from the last successful ReqUpdateInfo; it is null until then, and in that case
    /// GetUpdate returns null.
    /// </summary>
    private List<UpdateData> mUpdateInfos;
    private Action<string> mFailedAction;
    private Action mSuccessedAction;
    private Action<float> mProgressAction;
    /// <summary>
    /// Bytes of files finished in the current UpdateResource run, reset to zero there and used as
    /// the base of each progress value.
    /// </summary>
    private long mDownLoadedSize;
    public VersionUpgradeManager()
    {
        datas = new ResourceData();
        datas.Load(MethodManager.Singleton.GetMethodName());
    }

    public static VersionUpgradeManager Singleton
    {
        get
        {
            return ManagerCenter.Singleton.Get<VersionUpgradeManager>();
        }
    }
    public bool HaveNewVersion { get; private set; }

    private string mSystemName { get { return "win"; } }

    private int mPlatformDef { get { return 2; } }
    
    public void SetUpdateInfo(List<UpdateData> updateInfos)
    {
        mUpdateInfos = updateInfos;
    }

    /// <summary>
    /// 请求更新信息
    /// </summary>
    public void ReqUpdateInfo(Action<bool> updateAction)
    {
        string url = StringUtils.LinkText(GameConfig.Singleton.ApiURL, mUpdateInterfaceName, "?", "version=2.2.0", "&",
                                 "platform=u3d", "&",
                                 "system=", mSystemName
                                 );
        // Both callbacks end in updateAction. It gets true only when the response parses and holds
        // at least one update entry. It gets false on a null response, null or empty data, a parse
        // exception, or the request's failure callback.
        var request = NetWorkManager.CreateMessage(HTTPMethods.Post, url, (rsp) =>
        {
            if (rsp == null)
            {
                updateAction?.Invoke(false);
                return;
            }
            try
            {
                UpdateDatas data = JsonMapper.ToObject<UpdateDatas>(rsp);
                if (data == null)
                {
                    updateAction?.Invoke(false);
                    return;
                }
                List<UpdateData> updateDatas = data.data;
                if (updateDatas == null || updateDatas.Count == 0)
                {
                    updateAction?.Invoke(false);
                    return;
                }
                SetUpdateInfo(updateDatas);
                updateAction?.Invoke(true);
            }
            catch (Exception e)
            {
                LogUtils.LogException(e);
                updateAction?.Invoke(false);
            }
        }, (rsp) =>
        {
            updateAction?.Invoke(false);
        });
        var playPros = new JsonData();
        // 获取复写被缓存的user
        string systemStr = PlayerPrefs.GetString("AIStudent.SystemPrefs");
        // The mobile field is added only when the system prefs name a last user whose per-user
        // prefs, keyed by appending that id, hold a non-empty account.
        if (!string.IsNullOrEmpty(systemStr))
        {
            JsonData systemJson = JsonMapper.ToObject(systemStr);
            if (systemJson != null)
            {
                // No last user (none cached, or null after a logout) sends no mobile.
                string userID = systemJson.ContainsKey("lastUserId") ? systemJson["lastUserId"]?.ToString() : null;
                if (!string.IsNullOrEmpty(userID))
                {
                    JsonData userJson = JsonMapper.ToObject(PlayerPrefs.GetString(StringUtils.LinkText("AIStudent.UserPrefs", userID)));
                    if (userJson != null)
                    {
                        string account = userJson.ContainsKey("account") ? userJson["account"]?.ToString() : null;
                        if (!string.IsNullOrEmpty(account))
                        {
                            playPros["mobile"] = account;
                        }
                    }
                }
            }
        }
        playPros["platform"] = mPlatformDef;
        playPros["device"] = SystemInfo.deviceModel;
        playPros["version"] = GameConfig.Singleton.Version;
        request.SetHeader("Content-Type", "application/json");
        request.RawData = Encoding.UTF8.GetBytes(playPros.ToJson());
        request.Send();
    }

    /// <summary>
    /// 获取需要更新的
    /// </summary>
    public Queue<ResInfo> GetNeedUpdate(List<ResInfo> infos)
    {
        // An entry is queued when its name is absent from the local record or its md5 differs
        // ignoring case; an equal md5 skips it. For example, a local "A1" and a server "a1" match,
        // so that file is not queued. The local list is searched directly, so it must have loaded.
        Queue<ResInfo> resInfos = new Queue<ResInfo>();
        foreach (var info in infos)
        {
            ResInfo cached = datas.ResourceDatas.Find(item => { return item.name == info.name; });
            if (cached == null)
            {
                resInfos.Enqueue(info);
                continue;
            }
            if (cached.md5.ToUpper() != info.md5.ToUpper())
            {
                resInfos.Enqueue(info);
                continue;
            }
        }
        return resInfos;
    }

    /// <summary>
    /// 更新资源
    /// </summary>
    public void UpdateResource(Queue<ResInfo> resInfos, string version, Action successed, Action<string> failed, Action<float> progress)
    {
        if (resInfos == null)
        {
            return;
        }
        mSuccessedAction = successed;
        mFailedAction = failed;
        mProgressAction = progress;
        long size = 0;
        foreach (var info in resInfos)
        {
            size += info.size;
        }
        // Files are fetched from the folder of the hotfix entry's resource URL; without a matching
        // hotfix entry or URL, the failure callback gets null.
        string url = GetUpdate(true)?.resourceUrl;
        if (string.IsNullOrEmpty(url))
        {
            mFailedAction?.Invoke(null);
            return;
        }
        mDownLoadedSize = 0;
        // The base keeps everything up to and including the last slash, so a/b/list.json gives
        // a/b/. A URL with no slash gives an empty base, on which DownLoadResource returns at
        // once.
        DownLoadResource(DownLoadManager.Singleton, url.Substring(0, url.LastIndexOf("/") + 1), resInfos, size, version);
    }

    /// <summary>
    /// 更新成功
    /// </summary>
    private void OnUpdateSuccessed(string version)
    {
        GameConfig.Singleton.UpdateVersion(version);
        mSuccessedAction?.Invoke();
    }

    /// <summary>
    /// 获取更新
    /// </summary>
    /// <param name="hotfix">热更新</param>
    public UpdateData GetUpdate(bool hotfix)
    {
        int other = 1;
        int bothUpdate = 2;
        int hotfixUpdate = 3;
        if (mUpdateInfos == null)
        {
            return null;
        }
        // The first entry that fits wins. updateType 1 or 2 is a full update and sets
        // HaveNewVersion; 3 is a hotfix and also needs GameConfig.CheckMainVersion to accept the
        // entry's version.
        for (int i = 0; i < mUpdateInfos.Count; i++)
        {
            UpdateData info = mUpdateInfos[i];
            if (info != null)
            {
                if (!hotfix)
                {
                    if (info.updateType == other || info.updateType == bothUpdate)
                    {
                        HaveNewVersion = true;
                        return info;
                    }
                }
                if (hotfix && info.updateType == hotfixUpdate && GameConfig.Singleton.CheckMainVersion(info.version))
                {
                    return info;
                }
            }
        }
        return null;
    }

    public void UnInit()
    {
    }

    /// <summary>
    /// 更新资源
    /// </summary>
    private void DownLoadResource(DownLoadManager downLoad, string baseUrl, Queue<ResInfo> resInfos, long size, string version)
    {
        if (string.IsNullOrEmpty(baseUrl))
        {
            return;
        }
        // Files download one at a time. Each success callback calls this method again with the
        // same queue, so the chain ends either in the failure callback or, once the queue is
        // empty, in OnUpdateSuccessed.
        if (resInfos.Count > 0)
        {
            ResInfo resInfo = resInfos.Dequeue();
            // A name that is empty, rooted or resolves outside the resource folder stops the whole
            // update and reports its URL as failed.
            if (!IsInResourceFolder(resInfo.name))
            {
                mFailedAction?.Invoke(PathUtils.CombinePath(baseUrl, resInfo.name ?? string.Empty));
                return;
            }
            downLoad.HttpDownLoad(PathUtils.CombinePath(baseUrl, resInfo.name), (url, bytes) =>
            {
                FileUtils.WriteAllBytes(PathUtils.CombinePath(MethodManager.ResourcePath, resInfo.name), bytes);
                datas.Update(resInfo);
                mDownLoadedSize += bytes.Length;
                DownLoadResource(downLoad, baseUrl, resInfos, size, version);
            }, (url) =>
            {
                mFailedAction?.Invoke(url);
            }, (downloaded, downloadLength) =>
            {
                // Progress is the finished files plus the current file's bytes, over the queue
                // total: with 400 done, 100 of the current file and 1000 in all, it reports 0.5.
                mProgressAction?.Invoke((float)((double)(mDownLoadedSize + downloaded) / size));
            }, resInfo.md5, true);
        }
        else
        {
            OnUpdateSuccessed(version);
        }

    }

    /// <summary>
    /// 资源文件是否位于资源目录内
    /// </summary>
    private static bool IsInResourceFolder(string name)
    {
        // Path.GetFullPath resolves segments such as .., so ../x lands outside the root and fails
        // the prefix test.
        if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name))
        {
            return false;
        }
        try
        {
            string basePath = string.IsNullOrEmpty(MethodManager.ResourcePath) ? "." : MethodManager.ResourcePath;
            // The root gets exactly one trailing separator, so that a sibling such as res2 cannot
            // pass as inside res.
            string root = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(root, name));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            return false;
        }
    }
    #region interface

    /// <summary>
    ///  更新信息接口
    /// </summary>
    private static string mUpdateInterfaceName = "/student/version/check";
    #endregion
}
