// Stand-in for BestHTTP's HTTPRequest/HTTPResponse: real HTTP with .NET's HttpWebRequest on a worker thread;
// progress and finish callbacks are run on the main thread from the Update of a kept "HTTP Update Delegator".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Send returns at once after queueing one blocking HttpWebRequest on the thread pool. When
    /// RawData is set it is sent instead of any added fields. State, Exception and the finish
    /// callback are set together on the main thread, once the delegator's Update runs the queued
    /// action.
    /// </summary>
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

    /// <summary>
    /// ConnectionTimedOut, TimedOut and Aborted are never reached here, because a request has no
    /// timeout and cannot be aborted.
    /// </summary>
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public class HTTPRequest
    {
        readonly HTTPMethods method;
        readonly OnRequestFinishedDelegate callback;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly List<(string name, byte[] data, string fileName)> fields = new List<(string, byte[], string)>();

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.method = method;
            this.callback = callback;
        }

        public Uri Uri { get; }
        public byte[] RawData { get; set; }
        /// <summary>
        /// Only sets a .NET no-cache policy on the request, since there is no BestHTTP response
        /// cache here to bypass.
        /// </summary>
        public bool DisableCache { get; set; }
        public OnDownloadProgressDelegate OnDownloadProgress { get; set; }
        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }

        public void SetHeader(string name, string value)
        {
            headers[name] = value;
        }

        public void AddField(string name, string value)
        {
            fields.Add((name, Encoding.UTF8.GetBytes(value ?? ""), null));
        }

        public void AddBinaryData(string fieldName, byte[] content, string fileName)
        {
            fields.Add((fieldName, content, fileName));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            var delegator = HTTPUpdateDelegator.Get();
            ThreadPool.QueueUserWorkItem(_ => Run(delegator));
            return this;
        }

        void Run(HTTPUpdateDelegator delegator)
        {
            State = HTTPRequestStates.Processing;
            HTTPResponse response = null;
            Exception error = null;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(Uri);
                if (DisableCache)
                {
                    req.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                }
                req.Method = method.ToString().ToUpperInvariant();
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        req.ContentType = h.Value;
                    }
                    else
                    {
                        req.Headers[h.Key] = h.Value;
                    }
                }
                var body = RawData ?? (fields.Count > 0 ? Multipart(req) : null);
                if (body != null)
                {
                    req.ContentLength = body.Length;
                    using (var s = req.GetRequestStream())
                    {
                        s.Write(body, 0, body.Length);
                    }
                }
                HttpWebResponse resp;
                try
                {
                    resp = (HttpWebResponse)req.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse r)
                {
                    resp = r;
                }
                using (resp)
                {
                    response = Read(resp, delegator);
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            delegator.Post(() =>
            {
                State = error == null ? HTTPRequestStates.Finished : HTTPRequestStates.Error;
                Exception = error;
                callback?.Invoke(this, response);
            });
        }

        byte[] Multipart(HttpWebRequest req)
        {
            var boundary = "----BestHTTPBoundary" + Guid.NewGuid().ToString("N");
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            var ms = new MemoryStream();
            foreach (var f in fields)
            {
                Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.fileName == null ? "\r\n\r\n"
                    : "; filename=\"" + f.fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n"));
                ms.Write(f.data, 0, f.data.Length);
                Write(ms, "\r\n");
            }
            Write(ms, "--" + boundary + "--\r\n");
            return ms.ToArray();
        }

        static void Write(Stream s, string text)
        {
            var b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        HTTPResponse Read(HttpWebResponse resp, HTTPUpdateDelegator delegator)
        {
            var ms = new MemoryStream();
            var buffer = new byte[16384];
            long length = resp.ContentLength;
            using (var s = resp.GetResponseStream())
            {
                int n;
                while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, n);
                    long done = ms.Length;
                    delegator.Post(() => OnDownloadProgress?.Invoke(this, done, length));
                }
            }
            return new HTTPResponse((int)resp.StatusCode, resp.StatusDescription, ms.ToArray());
        }
    }

    public class HTTPResponse
    {
        public HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; }
        public string Message { get; }
        /// <summary>
        /// BestHTTP also counts 304 as success, but here only 2xx codes pass.
        /// </summary>
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;
        public byte[] Data { get; }
        public string DataAsText => Encoding.UTF8.GetString(Data);
    }

    public class HTTPUpdateDelegator : MonoBehaviour
    {
        static HTTPUpdateDelegator instance;
        readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        internal static HTTPUpdateDelegator Get()
        {
            if (instance == null)
            {
                var go = new GameObject("HTTP Update Delegator");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<HTTPUpdateDelegator>();
            }
            return instance;
        }

        internal void Post(Action action)
        {
            queue.Enqueue(action);
        }

        void Update()
        {
            while (queue.TryDequeue(out var action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
