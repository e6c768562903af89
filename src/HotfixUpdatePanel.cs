/*
 * Launcher dialog that either offers a hot-fix download or reports a failed one. ShowUpdatePanel
 * adds up the queued file sizes and shows the total in megabytes. Its confirm button hides the
 * panel and hands the queue back. ShowUpdateFailedPanel shows the given message with retry and
 * cancel labels, and retry hides the panel and runs the callback. In both dialogs, cancel quits
 * the app.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HotfixUpdatePanel : BaseLancherUI
{
    [SerializeField] private UIButtonExtension mConfirm = default;
    [SerializeField] private Text mConfirmText = default;
    [SerializeField] private UIButtonExtension mCancel = default;
    [SerializeField] private Text mCancelText = default;
    [SerializeField] private Text mText = default;

    public void ShowUpdatePanel(Queue<ResInfo> queue,Action<Queue<ResInfo>> action)
    {
        // An empty queue skips the dialog and passes null; Lancher's UpdateResource treats null as
        // nothing to download and continues launching.
        if (queue.Count <= 0)
        {
            action?.Invoke(null);
            return;
        }

        long allSize = 0;
        foreach (var info in queue)
        {
            allSize += info.size;
        }

        if (mText!=null)
        {
            // Example: 3,670,016 bytes divided twice by 1024 is 3.5, shown with two decimals as
            // 3.50MB.
            mText.text = string.Format("发现新版本，立即更新！\r\n\r\n <color=#9C9EB8FF><size=32>文件大小：{0:N2}MB</size></color>\r\n<color=#FD3E58FF><size=26>建议在Wi-Fi环境下更新</size></color>",allSize/1024.0f/1024.0f);
        }

        if (mConfirm!=null)
        {
            // Old listeners are cleared first so handlers added by an earlier call on this reused
            // panel don't fire again.
            mConfirm.onClick.RemoveAllListeners();
            mConfirm.onClick.AddListener(()=>
            {
                gameObject.SetActive(false);
                action?.Invoke(queue);
            });
        }

        if (mCancel != null)
        {
            mCancel.onClick.RemoveAllListeners();
            mCancel.onClick.AddListener(() =>
            {
                Client.NativePlugins.device.QuitApp();
            });
        }
    }

    public void ShowUpdateFailedPanel(string failedString,Action reTryAction)
    {
        if (mText!=null)
        {
            mText.text = failedString;
        }

        if (mCancelText!=null)
        {
            mCancelText.text = "取消";
        }
        if (mConfirmText != null)
        {
            mConfirmText.text = "重试";
        }

        if (mConfirm != null)
        {
            mConfirm.onClick.RemoveAllListeners();
            mConfirm.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                reTryAction?.Invoke();
            });
        }

        if (mCancel != null)
        {
            mCancel.onClick.RemoveAllListeners();
            mCancel.onClick.AddListener(() =>
            {
                Client.NativePlugins.device.QuitApp();
            });
        }
    }
}
