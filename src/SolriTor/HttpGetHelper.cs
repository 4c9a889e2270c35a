/*
 * Runs an HTTP GET asynchronously and hands the body to DownloadStringCompleted subscribers.
 * ExecuteGetReuqest only starts the request. ResponseReady is called back once the response is in;
 * it reads the body as text and raises the event once, with the text or an error. Subscribe before
 * calling, or the outcome is dropped.
 */
using System;
using System.IO;
using System.Net;

namespace SolriTor
{
    public class HttpGetHelper
    {
        public delegate void DownloadStringCompletedHandler(object sender, DownloadStringCompletedEventArgs e);

        DownloadStringCompletedHandler _downloadStringCompleted;
        public event DownloadStringCompletedHandler DownloadStringCompleted
        {
            add { _downloadStringCompleted += value; }
            remove { _downloadStringCompleted -= value; }
        }

        public void ExecuteGetReuqest(string url)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            if (request == null)
            {
                // A URL whose scheme does not give an HTTP request returns here silently, and no
                // event is ever raised for it.
                return;
            }

            request.BeginGetResponse(new AsyncCallback(ResponseReady), request);
        }
        void ResponseReady(IAsyncResult asyncResult)
        {
            bool raised = false;
            try
            {
                HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asyncResult);
                string result = string.Empty;
                using (Stream responseStream = response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(responseStream))
                    {
                        result = sr.ReadToEnd();
                    }
                }

                if (_downloadStringCompleted != null)
                {
                    raised = true;
                    _downloadStringCompleted(this, new DownloadStringCompletedEventArgs(result));
                }
            }
            catch (Exception)
            {
                // A handler that throws on the result is not raised a second time with an error.
                if (_downloadStringCompleted != null && !raised)
                {
                    // Any failure here, such as a network error, an HTTP error status thrown by
                    // EndGetResponse or a read error, is replaced by this one generic exception,
                    // so handlers cannot tell which step failed.
                    _downloadStringCompleted(this, new DownloadStringCompletedEventArgs(new Exception("Error getting HTTP web response.")));
                }
            }
        }
    }
}
