/*
 * Drives the launcher's update flow. Awake initialises managers and shows the loading panel.
 * Update then calls ReqUpdate while the status is Notyet, and ReqUpdate moves the status on so
 * only one request is sent per attempt. A pending release update shows the release panel. The
 * hot-fix path downloads a resource list, finds the needed files, asks the user and downloads
 * them. Successful or skipped steps end in OnUpdateSuccessed. Failures go through OnUpdateFailed,
 * which resets to Notyet for automatic retries until the limit and then shows the failure panel.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = System.Object;

public class Lancher : MonoBehaviour
{
    private enum UpdateStatus
    {
        Notyet = 0,
        PrePared = 1,
        Updating = 2,
        Updated = 3,
        UpdateFailed = 4,
    }

    private const int mMaxRetryCount = 5;//最大重试次数
    private int mRetryCount =0;

    [SerializeField]
    private BaseLancherUI[] mPanels = default;

    /// <summary>
    /// Starts as Notyet, the enum's zero value, so the first Update frame sends the update request.
    /// </summary>
    private UpdateStatus mUpdateStatus;

    private string mSystemName
    {
        get
        {
            return "win";
        }
    }

    private int mPlatformDef
    {
        get
        {
            return 2;
        }
    }

    private void Awake()
    {
        LeanTween.init(256);

        //初始化配置
        ManagerCenter.Singleton.Init(Global.strMethodName,false);

        this.ShowUI<LoadingPanel>();

        mRetryCount = 0;
    }


    private void Update()
    {
        // ReqUpdate sets PrePared at once, so no second request goes out while the first is
        // pending.
        if (mUpdateStatus != UpdateStatus.Notyet)
        {
            return;
        }

        if (mRetryCount >= mMaxRetryCount)
        {
            return;
        }

        ReqUpdate();
    }

    /// <summary>
    /// Bound to the failure panel's retry button: resetting the counter and status lets Update
    /// start a fresh round of up to five attempts.
    /// </summary>
    void ReTry()
    {
        this.ShowUI<LoadingPanel>();

        mRetryCount = 0;
        mUpdateStatus = UpdateStatus.Notyet;
    }

    //请求更新信息
    private void ReqUpdate()
    {
        mUpdateStatus = UpdateStatus.PrePared;
        VersionUpgradeManager.Singleton.ReqUpdateInfo((bool bUpdate) =>
        {
            if (bUpdate)
            {
                mUpdateStatus = UpdateStatus.Updating;

                // UpdateHotFixVersion returning false means no download was started, so launch
                // must be finished here.
                Action hotUpdateCall = () =>
                {
                    if (UpdateHotFixVersion() == false)
                    {
                        OnUpdateSuccessed();
                    }
                };

                // When the release panel is shown, the hot-fix step waits for its exit callback
                // instead of running now.
                if (UpdateMainVersion(hotUpdateCall))
                {

                }
                else
                {
                    hotUpdateCall?.Invoke();
                }
            }
            else
            {
                OnUpdateSuccessed();
            }
        });
    }

    //更新版本
    private bool UpdateMainVersion(Action exitAction)
    {
        var update = VersionUpgradeManager.Singleton.GetUpdate(false);
        // A null update means no release is pending, and the caller runs the hot-fix step
        // directly.
        if (update == null)
        {
            return false;
        }

        var releaseUpdate = this.ShowUI<ReleaseUpdatePanel>();
        if (releaseUpdate == null)
        {
            LogUtils.LogError("UpdateMainVersion Failed! ReleaseUpdatePanel is nil!");
            return false;
        }

        // launchType 1 passes no exit action, so the panel's exit button quits the app. Other
        // types let the user postpone and go on to the hot-fix step.
        if (update.launchType == 1)
        {
            releaseUpdate.SetUpdate(update.setupUrl, update.version, update.dec, null);
        }
        else
        {
            releaseUpdate.SetUpdate(update.setupUrl, update.version, update.dec, () =>
            {
                releaseUpdate.Hide();
                exitAction?.Invoke();
            });
        }

        return true;
    }

    //热更新
    private bool UpdateHotFixVersion()
    {
        var update = VersionUpgradeManager.Singleton.GetUpdate(true);
        if (update == null)
        {
            return false;
        }

        //如果路径为空,则说明该资源不需要热更新
        if (string.IsNullOrEmpty(update.resourceUrl))
        {
            return false;
        }

        DownLoadManager downTool = ManagerCenter.Singleton.Get<DownLoadManager>();
        if (downTool == null)
            return false;
        //请求新的版本信息
        downTool.HttpDownLoad(
            url: update.resourceUrl,
            downloadHandler: (url, data) =>
            {
                // The body is decoded with Encoding.Default and read as a JSON array of ResInfo;
                // GetNeedUpdate narrows it to the files still to fetch.
                try
                {
                    var str = Encoding.Default.GetString(data);
                    var resListInfo = JsonMapper.ToObject<List<ResInfo>>(str);
                    if (resListInfo == null)
                    {
                        OnUpdateFailed(url);
                        return;
                    }

                    var toUpdate = VersionUpgradeManager.Singleton.GetNeedUpdate(resListInfo);
                    if (toUpdate == null || toUpdate.Count <= 0)
                    {
                        OnUpdateSuccessed();
                        return;
                    }

                    var hotFixPanel = this.ShowUI<HotfixUpdatePanel>();
                    if (hotFixPanel == null)
                    {
                        OnUpdateFailed(url);
                        return;
                    }

                    // On confirm, the panel passes the queue to UpdateResource.
                    hotFixPanel.ShowUpdatePanel(toUpdate, UpdateResource);
                }
                catch (Exception e)
                {
                    // A parse or processing error is logged, and launch continues with the current
                    // resources instead of failing.
                    LogUtils.LogException(e);
                    OnUpdateSuccessed();
                }
            },
            failureHandler: (url) =>
            {
                OnUpdateFailed(url);
            });
        // true tells the caller a download is in flight, so it must not finish launch itself; the
        // handlers above do.
        return true;

    }

    private void UpdateResource(Queue<ResInfo> resInfos)
    {
        if (resInfos == null)
        {
            OnUpdateSuccessed();
            return;
        }

        // The direct cast assumes the inspector array holds LoadingPanel at index 0; any other
        // panel type there makes the cast throw.
        var loading = (LoadingPanel)mPanels[0];
        if (loading == null)
        {
            OnUpdateSuccessed();
            return;
        }

        loading.SetText("正在下载文件，请稍候...");

        var serverData = VersionUpgradeManager.Singleton.GetUpdate(true);
        // The hot-fix server version goes along with the files. Completion, failure and progress
        // are routed to OnUpdateSuccessed, OnDownLoadFailed and LoadingProgress.
        VersionUpgradeManager.Singleton.UpdateResource(resInfos, serverData.version, OnUpdateSuccessed, OnDownLoadFailed, LoadingProgress);
    }

    private void LoadingProgress(float value)
    {
        var loading = (LoadingPanel)mPanels[0];
        if (loading == null)
        {
            return;
        }
        loading.SetProgress(value);
    }

    /// <summary>
    /// Shows each panel whose runtime type name equals T's name and hides the others except
    /// LoadingPanel, which is left as it is. It returns the last match, or null. Because matching
    /// is by exact type name, a subclass of T is not shown.
    /// </summary>
    private T ShowUI<T>() where T : BaseLancherUI
    {
        if (mPanels == null)
        {
            return default(T);
        }

        var panel = default(T);
        for (int i = 0; i < mPanels.Length; i++)
        {
            var ui = mPanels[i];

            if (ui == null)
            {
                continue;
            }

            if (typeof(T).Name == ui.GetType().Name)
            {
                ui.Show();
                panel = ui as T;
            }
            else
            {
                if (ui is LoadingPanel)//loading页面不关闭
                {
                    continue;
                }

                ui.Hide();
            }
        }

        return panel;
    }

    //更新成功
    private void OnUpdateSuccessed()
    {
        // Setting Updated first stops Update from sending further requests.
        mUpdateStatus = UpdateStatus.Updated;
        RAssetMapLoader.Deserialize(MethodManager.GetResPath(Global.strResourceInfo));
        MethodManager.Singleton.Init();
        // Reading the singleton is what creates the client app.
        _ = ClientApp.Singleton;
    }

    //更新失败
    private void OnUpdateFailed(string url)
    {
        // Example: failures one to four leave the count below five and reset to Notyet, so Update
        // retries on the next frame. The fifth sets UpdateFailed and shows the retry panel.
        mRetryCount++;

        if (mRetryCount < mMaxRetryCount)
        {
            mUpdateStatus = UpdateStatus.Notyet;
            return;
        }

        mUpdateStatus = UpdateStatus.UpdateFailed;

        var str = "下载文件失败，请点击重试！\r\n\r\n<color=#FD3E58FF><size=22>请检查网络，或是否对应用开启了网络权限</size></color>";
        var hotFixPanel = this.ShowUI<HotfixUpdatePanel>();
        if (hotFixPanel != null)
        {
            hotFixPanel.ShowUpdateFailedPanel(str, ReTry);
        }
    }

    private void OnDownLoadFailed(string url)
    {
        // A failed file download gets no automatic retry: with the count at the limit,
        // OnUpdateFailed raises it to six and goes straight to the failure panel.
        mRetryCount = mMaxRetryCount;
        OnUpdateFailed(url);
    }
}
