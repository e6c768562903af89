/*
 * Downloads a URL into memory with BestHTTP and reports through the caller's callbacks, telling
 * the optional log about start, completion and failure. The log is set by Init; without it,
 * logging is skipped.
 */
using System;
using System.IO;
using BestHTTP;

/// <summary>
/// Hears how each download goes.
/// </summary>
public interface IDownLoadManagerLog
{
    void LogDownloadStarted(string url);
    void LogDownloadComplete(string url);
    void LogDownloadFail(string url);
}

public class DownLoadManager : IManager
{
    private IDownLoadManagerLog mLog;

    public static DownLoadManager Singleton
    {
        get
        {
            return ManagerCenter.Singleton.Get<DownLoadManager>();
        }
    }

    public DownLoadManager Init(IDownLoadManagerLog log)
    {
        mLog = log;
        return this;
    }

    /// <summary>
    /// Downloads url into memory. A failed request, or bytes whose md5 does not match the given one
    /// (case ignored), go to failureHandler.
    /// </summary>
    public void HttpDownLoad(string url, Action<string, byte[]> downloadHandler, Action<string> failureHandler, Action<long, long> progressHandler = null, string md5 = null, bool disableCache = false)
    {
        var request = new HTTPRequest(new Uri(url), HTTPMethods.Get, (req, rsp) =>
        {
            // Errors, timeouts and failed statuses all take the same path.
            bool ok = req.State == HTTPRequestStates.Finished && rsp != null && rsp.IsSuccess;
            // The hash is checked only when an md5 is given and the request succeeded.
            if (ok && !string.IsNullOrEmpty(md5))
            {
                ok = string.Equals(Tools.GetMemoryFileHash(new MemoryStream(rsp.Data)), md5, StringComparison.OrdinalIgnoreCase);
            }
            if (!ok)
            {
                mLog?.LogDownloadFail(url);
                // failureHandler gets only the URL, not the reason for the failure.
                failureHandler?.Invoke(url);
                return;
            }
            mLog?.LogDownloadComplete(url);
            downloadHandler?.Invoke(url, rsp.Data);
        });
        request.DisableCache = disableCache;
        if (progressHandler != null)
        {
            request.OnDownloadProgress = (req, downloaded, length) => progressHandler(downloaded, length);
        }
        // The start is logged before Send, so it always comes before complete or fail.
        mLog?.LogDownloadStarted(url);
        request.Send();
    }

    public void UnInit()
    {
    }
}
