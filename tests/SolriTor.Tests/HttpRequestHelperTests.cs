/*
 * Tests the static HttpRequestHelper methods against one LocalServer per test, created as a field
 * and stopped in Dispose, since xUnit makes a new class instance for each test. Besides the return
 * values, the tests check the static _lastResultCode and _lastErrorReason that each call leaves:
 * OK on success, the reply's status and reason phrase on an error status, Unused when the
 * connection is refused, and NotAcceptable with the exception's message when the target stream
 * cannot be made.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Shared;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace SolriTor.Tests
{
    /// <summary>
    /// HttpRequestHelper keeps its last result in static properties, so all its tests stay in this
    /// one class, which runs them one at a time.
    /// </summary>
    public class HttpRequestHelperTests : IDisposable
    {
        // Answers "METHOD body" (then the Authorization header, if any) on any path but /missing,
        // which gives 404 with a body.
        readonly LocalServer _server = new LocalServer(async context =>
        {
            string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            if (context.Request.Path == "/missing")
            {
                context.Response.StatusCode = 404;
            }
            // With no Authorization header the header's text is empty, so a GET answers "GET "
            // with its trailing space.
            await context.Response.WriteAsync(context.Request.Method + " " + body + context.Request.Headers["Authorization"]);
        });

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public async Task SimpleHttpPost_GivesTheBody_EmptyOnAnErrorStatus_AndNullWhenRefused()
        {
            Assert.Equal("POST <a/>", await HttpRequestHelper.simpleHttpPost(_server.BaseAddress + "soap", "<a/>"));
            Assert.Equal(HttpStatusCode.OK, HttpRequestHelper._lastResultCode);

            // The credentials go out under the Basic scheme, padding and all.
            Assert.Equal("POST Basic YTpiYw==", await HttpRequestHelper.simpleHttpPost(_server.BaseAddress + "soap", authHeader: "a:bc"));

            // A 404 with a body still returns "", so the body is not passed on; the status and
            // reason phrase are kept in the static fields.
            Assert.Equal("", await HttpRequestHelper.simpleHttpPost(_server.BaseAddress + "missing", "<a/>"));
            Assert.Equal(HttpStatusCode.NotFound, HttpRequestHelper._lastResultCode);
            Assert.Equal("Not Found", HttpRequestHelper._lastErrorReason);

            // Unused marks that no reply came at all; the call returns null rather than throwing,
            // so null and "" tell a refused connection from an error status.
            Assert.Null(await HttpRequestHelper.simpleHttpPost(LocalServer.RefusedAddress(), "<a/>"));
            Assert.Equal(HttpStatusCode.Unused, HttpRequestHelper._lastResultCode);
        }

        [Fact]
        public async Task SimpleHttpGet_ReturnsTheResponse()
        {
            // simpleHttpGet hands back the HttpResponseMessage itself, so the body is read here.
            HttpResponseMessage response = await HttpRequestHelper.simpleHttpGet(_server.BaseAddress + "item");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("GET ", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task SimpleHttpPut_SendsBytesOrAStream()
        {
            // Both overloads send the raw content as the PUT body, so the echo shows it unchanged.
            Assert.Equal("PUT abc", await HttpRequestHelper.simpleHttpPut(_server.BaseAddress + "item", Encoding.UTF8.GetBytes("abc")));

            var stream = new MemoryStream(Encoding.UTF8.GetBytes("xyz"));
            Assert.Equal("PUT xyz", await HttpRequestHelper.simpleHttpPut(_server.BaseAddress + "item", stream));
        }

        [Fact]
        public async Task SimpleHttpGetBuffer_GivesTheBytes_AndNullOnAnErrorStatus()
        {
            Assert.Equal(Encoding.UTF8.GetBytes("GET "), await HttpRequestHelper.simpleHttpGetBuffer(_server.BaseAddress + "file"));
            // The 404 body is not returned; null marks the error status.
            Assert.Null(await HttpRequestHelper.simpleHttpGetBuffer(_server.BaseAddress + "missing"));
        }

        [Fact]
        public async Task SimpleHttpGetSavedToStream_CopiesTheBody_AndGivesNotAcceptableWhenTheStreamFails()
        {
            var target = new MemoryStream();
            Assert.True(await HttpRequestHelper.simpleHttpGetSavedToStream(_server.BaseAddress + "file", () => target));
            Assert.Equal(Encoding.UTF8.GetBytes("GET "), target.ToArray());

            // The target comes from a factory whose exception is caught: the call returns false
            // and records NotAcceptable with the exception's message instead of throwing.
            Assert.False(await HttpRequestHelper.simpleHttpGetSavedToStream(_server.BaseAddress + "file", () => throw new IOException("disk full")));
            Assert.Equal(HttpStatusCode.NotAcceptable, HttpRequestHelper._lastResultCode);
            Assert.Equal("disk full", HttpRequestHelper._lastErrorReason);
        }
    }
}
