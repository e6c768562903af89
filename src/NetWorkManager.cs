using System;
using BestHTTP;

public static class NetWorkManager
{
    /// <summary>
    /// Builds the request without sending it; ok gets the body text of a 2xx answer, fail the reason otherwise.
    /// </summary>
    public static HTTPRequest CreateMessage(HTTPMethods method, string url, Action<string> ok, Action<string> fail)
    {
        return new HTTPRequest(new Uri(url), method, (request, response) =>
        {
            if (request.State == HTTPRequestStates.Finished && response != null && response.IsSuccess)
            {
                ok?.Invoke(response.DataAsText);
                return;
            }
            string reason = response != null ? StringUtils.LinkText(response.StatusCode.ToString(), " ", response.Message) : request.State.ToString();
            if (request.Exception != null)
            {
                reason = request.Exception.Message;
            }
            fail?.Invoke(reason);
        });
    }
}
