/*
 * Posts a dictionary as a multipart/form-data body and hands the reply text to
 * DownloadStringCompleted subscribers. PostData first encodes the whole body into _formData, and
 * then a callback chain runs. RequestReady writes that buffer into the request stream and asks for
 * the response, and ResponseReady reads the response as text. Each post raises at most one event,
 * with text or an error, and a stream failure ends the chain before the response is requested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SolriTor
{
    public class HttpPostHelper
    {
        public delegate void DownloadStringCompletedHandler(object sender, DownloadStringCompletedEventArgs e);

        DownloadStringCompletedHandler _downloadStringCompleted;
        public event DownloadStringCompletedHandler DownloadStringCompleted
        {
            add { _downloadStringCompleted += value; }
            remove { _downloadStringCompleted -= value; }
        }

        /// <summary>
        /// Holds the body of the latest PostData call until RequestReady writes it on the callback.
        /// A later PostData on the same instance replaces it.
        /// </summary>
        private byte[] _formData;

        #region Public Methods 

        public void PostData(string postUrl, IDictionary<string, object> parameters)
        {
            // Each part delimiter is two dashes plus this fixed boundary, so no part content may
            // contain that text or the body splits there.
            string boundary = "-----------------------------525258000";
            string contentType = "multipart/form-data;" +
            "boundary=" + boundary;

            _formData = GetFormData(parameters, boundary);
            ExcutePostRequest(postUrl, contentType);
        }

        #endregion

        #region Private Methods 

        void ExcutePostRequest(string postUrl, string contentType)
        {
            HttpWebRequest request = WebRequest.Create(postUrl) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = contentType;
            // An exception from BeginGetRequestStream itself reaches the caller. A failure while
            // opening or writing the request stream raises the event with an error.
            request.BeginGetRequestStream(new AsyncCallback(RequestReady), request);
        }

        void RequestReady(IAsyncResult asyncResult)
        {
            HttpWebRequest request = asyncResult.AsyncState as HttpWebRequest;

            if (request == null)
            {
                return;
            }

            try
            {
                using (Stream stream = request.EndGetRequestStream(asyncResult))
                {
                    stream.Write(_formData, 0, _formData.Length);
                }
            }
            catch (Exception)
            {
                if (_downloadStringCompleted != null)
                {
                    _downloadStringCompleted(this, new DownloadStringCompletedEventArgs(new Exception("Error getting HTTP request stream.")));
                }
                return;
            }

            // The response is requested only after the using block above has written and closed
            // the request stream.
            request.BeginGetResponse(new AsyncCallback(ResponseReady), request);
        }

        void ResponseReady(IAsyncResult asyncResult)
        {
            HttpWebRequest request = asyncResult.AsyncState as HttpWebRequest;
            bool raised = false;

            try
            {
                // An HTTP error status makes EndGetResponse throw, so it reaches handlers as the
                // generic error below, not as a result.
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
                    _downloadStringCompleted(this, new DownloadStringCompletedEventArgs(new Exception("Error getting HTTP web response.")));
                }
            }
        }

        #endregion

        #region Private Static Methods 

        /// <summary>
        /// Writes one part per pair in the enumeration order, then the closing delimiter. An empty
        /// dictionary yields only the footer.
        /// </summary>
        static byte[] GetFormData(IEnumerable<KeyValuePair<string, object>> parameters, string boundary)
        {
            Stream formDataStream = new MemoryStream();
            Encoding encoding = Encoding.UTF8;

            foreach (KeyValuePair<string, object> pair in parameters)
            {
                if (pair.Value is byte[])
                {
                    byte[] data = pair.Value as byte[];
                    // Every byte-array value becomes a part named file, typed application/zip,
                    // with the pair's key as its filename.
                    string formItem = string.Format("--{0}\r\nContent-Disposition:form-data;name=\"file\";filename=\"{1}\";\r\nContent-Type:application/zip\r\n\r\n", boundary, pair.Key);
                    byte[] formItemBytes = encoding.GetBytes(formItem);
                    formDataStream.Write(formItemBytes, 0, formItemBytes.Length);
                    // Like a text part, the file part ends with a CRLF right before the next
                    // delimiter.
                    formDataStream.Write(data, 0, data.Length);
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, 2);
                }
                else
                {
                    // Other values go through string formatting, and a null value gives an empty
                    // part. For example, key status with value hi gives the delimiter line, the
                    // Content-Disposition line naming status, a blank line, then hi and a CRLF.
                    string formItem = string.Format("--{0}\r\nContent-Disposition:form-data;name=\"{1}\"\r\n\r\n{2}\r\n",
                boundary, pair.Key, pair.Value);

                    byte[] formItemBytes = encoding.GetBytes(formItem);
                    formDataStream.Write(formItemBytes, 0, formItemBytes.Length);
                }
            }

            string footer = "--" + boundary + "--\r\n";
            // The footer is ASCII, so its character count equals its UTF-8 byte count. The same
            // holds for the two-byte CRLF written after each file part.
            formDataStream.Write(encoding.GetBytes(footer), 0, footer.Length);
            formDataStream.Position = 0;
            byte[] buffer = new byte[formDataStream.Length];
            formDataStream.Read(buffer, 0, buffer.Length);
            formDataStream.Dispose();
            return buffer;
        }

        #endregion
    }
}
