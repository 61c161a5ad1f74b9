// Stands in for the Unity engine: UnityEngine.Networking.UnityWebRequest (Unity 5 members), real HTTP
// through .NET's HttpClient. As in Unity 5, isError means the request failed to get an answer at all;
// an answer with an HTTP error status still fills downloadHandler.text.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();

        string m_Method, m_Url;
        HttpContent m_Content;
        volatile string m_Error;
        AsyncOperation m_Operation;

        public UnityWebRequest(string url, string method)
        {
            m_Url = url;
            m_Method = method;
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return m_Operation != null && m_Operation.isDone; } }
        public bool isError { get { return m_Error != null; } }
        public string error { get { return m_Error; } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "POST");
            r.m_Content = new FormUrlEncodedContent(formFields);
            return r;
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "PUT");
            r.m_Content = new ByteArrayContent(bodyData ?? new byte[0]);
            return r;
        }

        /// <summary>Starts the request; the AsyncOperation is done when the answer (or the failure) arrived.</summary>
        public AsyncOperation Send()
        {
            if (m_Operation != null) return m_Operation;
            m_Operation = new AsyncOperation();
            Task.Run(Run);
            return m_Operation;
        }

        async Task Run()
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(m_Method), m_Url);
                req.Content = m_Content;
                using (HttpResponseMessage res = await s_Client.SendAsync(req))
                {
                    downloadHandler.m_Data = await res.Content.ReadAsByteArrayAsync();
                }
            }
            catch (Exception e)
            {
                m_Error = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            m_Operation.m_Done = true;
        }

        /// <summary>Releases the request's body.</summary>
        public void Dispose()
        {
            if (m_Content != null) m_Content.Dispose();
        }
    }
}
