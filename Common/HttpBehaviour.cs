/*
 * Runs HTTP GET and form POST requests as coroutines on this MonoBehaviour and reports each
 * outcome through one HttpRecvFunc callback, which may be null. On a network error the callback
 * gets the error text, otherwise the response body, so it receives a plain string either way. The
 * coroutine stops if the GameObject is disabled or destroyed, and the callback is then not called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Common
{
    public class HttpBehaviour : MonoBehaviour
    {
        public void Get(string sendString, HttpRecvFunc func)
        {
            StartCoroutine(GetText(sendString, func));
        }

        IEnumerator GetText(string sendString, HttpRecvFunc func)
        {
            UnityWebRequest www = UnityWebRequest.Get(sendString);
            yield return www.Send();

            // isError reports network-level failures; a response with an HTTP error status is not
            // one of them, so its body takes the success branch.
            if (www.isError)
            {
                Debug.Log(www.error);
                if (func != null)
                {
                    func(www.error);//FRET_HTTP，通讯错误
                }
            }
            else
            {
                if (func != null)
                {
                    func(www.downloadHandler.text);
                }
            }
            www.Dispose();
        }

        /// <summary>
        /// UnityWebRequest.Post sends the dictionary as a form-encoded body.
        /// </summary>
        public void Post(string url, Dictionary<string, string> data, HttpRecvFunc func)
        {
            StartCoroutine(PostText(url, data, func));
        }

        IEnumerator PostText(string url, Dictionary<string, string> data, HttpRecvFunc func)
        {
            UnityWebRequest www = UnityWebRequest.Post(url, data);
            yield return www.Send();

            if (www.isError)
            {
                Debug.Log(www.error);
                if (func != null)
                {
                    func(www.error);//FRET_HTTP，通讯错误
                }
            }
            else
            {
                if (func != null)
                {
                    func(www.downloadHandler.text);
                }
            }
            www.Dispose();
        }
    }
}
