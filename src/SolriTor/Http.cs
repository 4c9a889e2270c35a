/*
 * Sends one HTTP request with HttpWebRequest and returns the outcome as a RequestResult instead of
 * throwing. MyRequest sets the headers, writes a body for POST, PUT and PATCH, then fetches the
 * response. Each asynchronous step becomes a blocking one: the step resets the instance's allDone0
 * event, and its callback sets it in a finally block. The response wait is also bounded by a
 * one-minute timeout that aborts the request. Failures are stored in the result's error, whose
 * source says whether they came from the network, from the server's error response, or from
 * anything else.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.IO;
using System.Text;

namespace SolriTor
{
    /// <summary>
    /// A byte range to write as a request body. The string constructor encodes the text as UTF-8
    /// and covers the whole array, leaving offset at 0.
    /// </summary>
    public class StreamData
    {
        public byte[] buffer;
        public int offset;
        public int count;
        public StreamData(string data)
        {
            buffer = Encoding.UTF8.GetBytes(data);
            count = buffer.Length;
        }
    }

    /// <summary>
    /// Describes one failure. Description starts empty, and Id holds the HResult of the exception,
    /// or of its inner exception when there is one.
    /// </summary>
    public class HttpToolsError
    {
        public ErrorSource Source;
        public int Id;
        public string Description = "";
    }

    /// <summary>
    /// result stays null unless a response arrived. It then holds the body at index 0 and the
    /// Location header, which may be null, at index 1. error is always allocated, so callers can
    /// read it without a null check.
    /// </summary>
    public class RequestResult
    {
        public List<string> result;
        public HttpToolsError error = new HttpToolsError();
    }
    
    public class HttpProxy
    {
        /// <summary>
        /// Returned in place of a successful response whose body is empty, so a success always
        /// carries text.
        /// </summary>
        public static string Json_Success = @"{ ""code"" : ""success"" }";
        private ManualResetEvent allDone0 = new ManualResetEvent(false);
        private ManualResetEvent allDone1 = new ManualResetEvent(false);
        /// <summary>
        /// Upper bound on the wait for the response; the wait for the request-body step has no
        /// limit.
        /// </summary>
        private TimeSpan _netTimeOut = new TimeSpan(0, 1, 0);

        public static HttpProxy NewInstance()
        {
            return new HttpProxy();
        }

        /// <summary>
        /// Blocks the calling thread until the request completes or fails, and never rethrows.
        /// methodType is compared case-sensitively, so only upper-case POST, PUT and PATCH send a
        /// body. For example, a POST with wd null sends a single space as one byte, with
        /// Content-Type set from type.
        /// </summary>
        public RequestResult MyRequest(string methodType, string requestURL, List<QueryParameter> extHeader = null, string type = "application/x-www-form-urlencoded", StreamData wd = null)
        {
            RequestResult result = new RequestResult();
            try
            {
                bool bErr = false;
                HttpWebRequest requestWork = (HttpWebRequest)WebRequest.Create(requestURL);
                requestWork.Method = methodType;
                if (extHeader != null)
                {
                    // Headers are assigned by name, so a later entry with the same name overwrites
                    // an earlier one.
                    foreach (QueryParameter qp in extHeader)
                    {
                        requestWork.Headers[qp.Name] = qp.Value;
                    }
                }
                
                //需要向服务器发出数据的
                if (methodType == "POST" || methodType == "PUT" || methodType == "PATCH")
                {
                    requestWork.ContentType = type;
                    StreamData webdata = wd;
                    if (wd == null)
                    {
                        webdata = new StreamData(" ");
                    }
                    if (webdata != null)
                    {
                        // Reset before starting, so the WaitOne below returns only after this
                        // callback has run.
                        allDone0.Reset();
                        try
                        {
                            requestWork.BeginGetRequestStream((requestResult) =>
                            {
                                try
                                {
                                    try
                                    {
                                        HttpWebRequest request = (HttpWebRequest)requestResult.AsyncState;
                                        using (Stream postStream = request.EndGetRequestStream(requestResult))
                                        {
                                            postStream.Write(webdata.buffer, webdata.offset, webdata.count);
                                        }
                                    }
                                    catch (WebException ex0s)
                                    {
                                        // bErr is read only after the wait below, so the response
                                        // step is skipped when the body could not be written.
                                        bErr = true;
                                        result.error.Source = ErrorSource.Internet;
                                        result.error.Id = ex0s.HResult;
                                        result.error.Description = ex0s.Message;
                                        // When there is an inner exception, its code and message
                                        // replace the outer ones.
                                        if (ex0s.InnerException != null)
                                        {
                                            result.error.Id = ex0s.InnerException.HResult;
                                            result.error.Description = ex0s.InnerException.Message;
                                        }
                                    }
                                }
                                finally
                                {
                                    allDone0.Set();
                                }
                            }, requestWork);
                        }
                        catch (Exception)
                        {
                        }
                        allDone0.WaitOne();
                    }
                }

                // The body step leaves the event set, and without this reset the wait further down
                // would return before the response callback had stored anything.
                allDone0.Reset();
                HttpWebResponse response = null;
                if( !bErr )
                {
                    IAsyncResult asyncResult = requestWork.BeginGetResponse(new AsyncCallback(
                    (responseResult) =>
                    {
                        try
                        {
                            try
                            {
                                HttpWebRequest request = (HttpWebRequest)responseResult.AsyncState;
                                // response is captured by the closure and read only after the wait
                                // below.
                                response = (HttpWebResponse)request.EndGetResponse(responseResult);
                            }
                            catch (WebException ex0)
                            {
                                result.error.Source = ErrorSource.Internet;
                                result.error.Id = ex0.HResult;
                                result.error.Description = ex0.Message;
                                if (ex0.InnerException != null)
                                {
                                    result.error.Id = ex0.InnerException.HResult;
                                    result.error.Description = ex0.InnerException.Message;
                                }
                                // If the server answered with an error status, its body becomes
                                // the description and the source becomes Server, with Id taken
                                // from the outer exception again.
                                if (ex0.Response != null)
                                {
                                    using (WebResponse resError = ex0.Response)
                                    {
                                        using (Stream dataError = resError.GetResponseStream())
                                        {
                                            result.error.Source = ErrorSource.Server;
                                            result.error.Id = ex0.HResult;
                                            result.error.Description = new StreamReader(dataError).ReadToEnd();
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            allDone0.Set();
                        }
                    }), requestWork);

                    //http://stackoverflow.com/questions/4675576/httpwebrequest-with-timeout-on-bb-os-4-6
                    bool responded = asyncResult.AsyncWaitHandle.WaitOne(_netTimeOut);
                    // When the one-minute limit passes first, aborting the request makes the
                    // pending callback finish with an error so the wait below can end.
                    if (!responded)
                    {
                        requestWork.Abort();
                    }

                    // Waits until the callback has finished, so response or the error fields are
                    // fully written before they are read.
                    allDone0.WaitOne();

                    if (response != null)
                    {
                        // Location is read before the body. When the header is absent, it is
                        // stored as null at index 1.
                        String newURL = response.Headers["Location"];
                        using (StreamReader strReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            String sResult = strReader.ReadToEnd();
                            // For example, a 204 reply with no content yields Json_Success as the
                            // first element.
                            if (string.IsNullOrEmpty(sResult))
                            {
                                sResult = Json_Success;
                            }
                            result.result = new List<string>();
                            result.result.Add(sResult);
                            result.result.Add(newURL);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything not handled above, such as a malformed URL rejected by
                // WebRequest.Create. These errors are marked as System errors.
                result.error.Source = ErrorSource.System;
                result.error.Id = ex.HResult;
                result.error.Description = ex.Message;
                if (ex.InnerException != null)
                {
                    result.error.Id = ex.InnerException.HResult;
                    result.error.Description = ex.InnerException.Message;
                }
            }
            return result;
        }
    }
}
