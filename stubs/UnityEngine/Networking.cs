// Stand-in for UnityEngine.Networking's web requests: a form post sent for real with HttpClient
// (so the standard HTTPS_PROXY and SSL_CERT_FILE settings apply), its error text or its response text.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public override bool isDone
        {
            get
            {
                // Unlike Unity, where isDone only reports progress, reading it here blocks for up
                // to ten seconds while the post runs.
                task.Wait(TimeSpan.FromSeconds(10));
                return task.IsCompleted;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here gives up after ten seconds, whereas Unity's UnityWebRequest has no
        /// timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        WWWForm form;
        HttpResponseMessage response;

        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest { url = uri, form = formData };
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return new UnityWebRequestAsyncOperation { task = Run() };
        }

        async Task Run()
        {
            try
            {
                response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public void Dispose()
        {
            response?.Dispose();
        }
    }
}
