/*
 * Sends one HTTP request per call (POST, GET or PUT) through a new HttpClientHandler and
 * HttpClient, and records the outcome in static state shared by all callers. Each method first
 * resets _lastResultCode to Unused and _lastErrorReason to empty, then fills them from the
 * response, so a caller reads them after awaiting the call. The two static flags work one call at
 * a time: a caller sets one before a call, the call raises the matching buffer limit to
 * int.MaxValue, and then clears the flag. Since the state is static, the values always belong to
 * whichever call wrote them last.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace System.Net.Shared
{
    public static class HttpRequestHelper
    {
        /// <summary>
        /// When true, the next call raises the response buffer limit to int.MaxValue.
        /// simpleHttpPost, simpleHttpGet and both simpleHttpPut overloads clear it afterward.
        /// simpleHttpGetBuffer and simpleHttpGetSavedToStream always raise the limit and neither
        /// read nor clear this flag.
        /// </summary>
        internal static bool LargeResultReturning;
        /// <summary>
        /// Every method reads this flag and then clears it. When it is true, the handler's
        /// MaxRequestContentBufferSize is int.MaxValue for that one call only.
        /// </summary>
        internal static bool SendingLargeRequest;

        /// <summary>
        /// Stays Unused when no response arrived. For example, simpleHttpPost returns null after an
        /// exception and leaves this value as Unused.
        /// </summary>
        internal static HttpStatusCode _lastResultCode { get; private set; }
        /// <summary>
        /// Holds the reason phrase of a non-success response, or of any response in simpleHttpGet.
        /// After a failed stream write it holds the exception message. It stays empty after a
        /// successful string or byte result.
        /// </summary>
        internal static string _lastErrorReason { get; private set; }
        /// <summary>
        /// Returns the body text for a success status. Returns "" for any other status and sets
        /// _lastErrorReason. Returns null when sending throws HttpRequestException or
        /// TaskCanceledException; HttpClient reports a timeout as the latter. TimeOut is in
        /// milliseconds.
        /// </summary>
        public static async Task<string> simpleHttpPost(string url, string postData = "", int TimeOut = 100000, string authHeader = "")
        {
            _lastResultCode = HttpStatusCode.Unused;
            _lastErrorReason = "";
            // The Uri is built only to check the url and is then discarded. A malformed url throws
            // UriFormatException before any handler exists. In simpleHttpPost this happens outside
            // the try, so that exception is not turned into null.
            new Uri(url);
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                // Only simpleHttpPost turns off the proxy. The other methods keep the handler's
                // default proxy setting.
                handler.UseProxy = false;
                if (SendingLargeRequest)
                {
                    handler.MaxRequestContentBufferSize = int.MaxValue;
                }
                // The flag is cleared right after it is read, so it applies to this request only.
                SendingLargeRequest = false;
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // The five-argument TimeSpan is days, hours, minutes, seconds, milliseconds.
                    // So the default TimeOut of 100000 gives 100 seconds.
                    httpClient.Timeout = new TimeSpan(0, 0, 0, 0, TimeOut);
                    if (LargeResultReturning)
                    {
                        httpClient.MaxResponseContentBufferSize = int.MaxValue;
                    }
                    LargeResultReturning = false;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                    if (!string.IsNullOrEmpty(authHeader))
                    {
                        // Only this method Base64-encodes authHeader with UTF-8 and sends it under
                        // the Basic scheme, for example "a:b" becomes "Basic YTpi". The other
                        // methods send authHeader as given.
                        request.Headers.Add(HttpRequestHeader.Authorization.ToString(), "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(authHeader)));
                    }
                    // With empty postData the POST goes out with no body and no content type.
                    if (!string.IsNullOrEmpty(postData))
                    {
                        request.Content = new StringContent(postData);
                        request.Method = HttpMethod.Post;
                        // This replaces the text/plain type that StringContent sets with SOAP 1.2
                        // XML in UTF-8.
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/soap+xml;charset=UTF-8");
                    }
                    try
                    {
                        HttpResponseMessage msg = await httpClient.SendAsync(request);
                        _lastResultCode = msg.StatusCode;
                        if (msg.IsSuccessStatusCode)
                        {
                            return await msg.Content.ReadAsStringAsync();
                        }
                        _lastErrorReason = msg.ReasonPhrase;
                        return "";
                    }
                    catch (HttpRequestException)
                    {
                        return null;
                    }
                    catch (TaskCanceledException)
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the response object itself rather than its body. The reason phrase is stored
        /// whatever the status is. Exceptions from the Uri check or from sending reach the caller
        /// unhandled. No timeout is set here, so HttpClient's default applies.
        /// </summary>
        public static async Task<HttpResponseMessage> simpleHttpGet(string url, string authHeader = "")
        {
            _lastResultCode = HttpStatusCode.Unused;
            _lastErrorReason = "";
            new Uri(url);
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                if (SendingLargeRequest)
                {
                    handler.MaxRequestContentBufferSize = int.MaxValue;
                }
                SendingLargeRequest = false;
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    if (LargeResultReturning)
                    {
                        httpClient.MaxResponseContentBufferSize = int.MaxValue;
                    }
                    LargeResultReturning = false;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                    if (!string.IsNullOrEmpty(authHeader))
                    {
                        request.Headers.Add(HttpRequestHeader.Authorization.ToString(), authHeader);
                    }
                    HttpResponseMessage msg = await httpClient.SendAsync(request);
                    _lastResultCode = msg.StatusCode;
                    _lastErrorReason = msg.ReasonPhrase;
                    return msg;
                }
            }
        }

        /// <summary>
        /// Sends fileContents as the raw PUT body with no content type set. The result follows
        /// simpleHttpPost: body text on success, or "" on failure with _lastErrorReason set. Unlike
        /// simpleHttpPost, exceptions propagate here.
        /// </summary>
        public static async Task<string> simpleHttpPut(string url, byte[] fileContents, string authHeader = "")
        {
            _lastResultCode = HttpStatusCode.Unused;
            _lastErrorReason = "";
            new Uri(url);
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                if (SendingLargeRequest)
                {
                    handler.MaxRequestContentBufferSize = int.MaxValue;
                }
                SendingLargeRequest = false;
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    if (LargeResultReturning)
                    {
                        httpClient.MaxResponseContentBufferSize = int.MaxValue;
                    }
                    LargeResultReturning = false;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, url);
                    if (!string.IsNullOrEmpty(authHeader))
                    {
                        request.Headers.Add(HttpRequestHeader.Authorization.ToString(), authHeader);
                    }
                    request.Content = new ByteArrayContent(fileContents);
                    HttpResponseMessage msg = await httpClient.SendAsync(request);
                    _lastResultCode = msg.StatusCode;
                    if (msg.IsSuccessStatusCode)
                    {
                        return await msg.Content.ReadAsStringAsync();
                    }
                    _lastErrorReason = msg.ReasonPhrase;
                    return "";
                }
            }
        }

        /// <summary>
        /// StreamContent reads fileStream from its current position when the request is sent. If
        /// the stream is already at its end, an empty body goes out. The result follows the
        /// byte-array overload.
        /// </summary>
        public static async Task<string> simpleHttpPut(string url, Stream fileStream, string authHeader = "")
        {
            _lastResultCode = HttpStatusCode.Unused;
            _lastErrorReason = "";
            new Uri(url);
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                if (SendingLargeRequest)
                {
                    handler.MaxRequestContentBufferSize = int.MaxValue;
                }
                SendingLargeRequest = false;
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    if (LargeResultReturning)
                    {
                        httpClient.MaxResponseContentBufferSize = int.MaxValue;
                    }
                    LargeResultReturning = false;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, url);
                    if (!string.IsNullOrEmpty(authHeader))
                    {
                        request.Headers.Add(HttpRequestHeader.Authorization.ToString(), authHeader);
                    }
                    request.Content = new StreamContent(fileStream);
                    HttpResponseMessage msg = await httpClient.SendAsync(request);
                    _lastResultCode = msg.StatusCode;
                    if (msg.IsSuccessStatusCode)
                    {
                        return await msg.Content.ReadAsStringAsync();
                    }
                    _lastErrorReason = msg.ReasonPhrase;
                    return "";
                }
            }
        }

        /// <summary>
        /// The response limit is always raised here, whatever LargeResultReturning says. On success
        /// it returns the raw body bytes. On a non-success status it returns null and sets
        /// _lastErrorReason.
        /// </summary>
        public static async Task<byte[]> simpleHttpGetBuffer(string url, string authHeader = "")
        {
            _lastResultCode = HttpStatusCode.Unused;
            _lastErrorReason = "";
            new Uri(url);
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                if (SendingLargeRequest)
                {
                    handler.MaxRequestContentBufferSize = int.MaxValue;
                }
                SendingLargeRequest = false;
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    httpClient.MaxResponseContentBufferSize = int.MaxValue;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                    if (!string.IsNullOrEmpty(authHeader))
                    {
                        request.Headers.Add(HttpRequestHeader.Authorization.ToString(), authHeader);
                    }
                    HttpResponseMessage msg = await httpClient.SendAsync(request);
                    _lastResultCode = msg.StatusCode;
                    if (msg.IsSuccessStatusCode)
                    {
                        return await msg.Content.ReadAsByteArrayAsync();
                    }
                    _lastErrorReason = msg.ReasonPhrase;
                    return null;
                }
            }
        }

        /// <summary>
        /// getStreamFunc runs only after a success status, so no stream is opened for a failed
        /// request. The stream it returns is disposed once the copy ends. A null getStreamFunc
        /// gives true and writes nothing. Exceptions from sending propagate, while errors from
        /// opening or copying the stream become false.
        /// </summary>
        internal static async Task<bool> simpleHttpGetSavedToStream(string url, Func<Stream> getStreamFunc, string authHeader = "")
        {
            _lastResultCode = HttpStatusCode.Unused;
            _lastErrorReason = "";
            new Uri(url);
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                if (SendingLargeRequest)
                {
                    handler.MaxRequestContentBufferSize = int.MaxValue;
                }
                SendingLargeRequest = false;
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    httpClient.MaxResponseContentBufferSize = int.MaxValue;
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                    if (!string.IsNullOrEmpty(authHeader))
                    {
                        request.Headers.Add(HttpRequestHeader.Authorization.ToString(), authHeader);
                    }
                    HttpResponseMessage msg = await httpClient.SendAsync(request);
                    _lastResultCode = msg.StatusCode;
                    if (msg.IsSuccessStatusCode)
                    {
                        try
                        {
                            if (getStreamFunc != null)
                            {
                                using (Stream stream = getStreamFunc())
                                {
                                    await msg.Content.CopyToAsync(stream);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // NotAcceptable replaces the server's success status. So after a false
                            // return, _lastResultCode is NotAcceptable for a failed write and the
                            // server's own status for a failed request.
                            _lastResultCode = HttpStatusCode.NotAcceptable;
                            _lastErrorReason = exception.Message;
                            return false;
                        }
                        return true;
                    }
                    // This return is reached only for a non-success status. _lastResultCode then
                    // keeps the server's value and the stream function is never called.
                    _lastErrorReason = msg.ReasonPhrase;
                    return false;
                }
            }
        }
    }
}
