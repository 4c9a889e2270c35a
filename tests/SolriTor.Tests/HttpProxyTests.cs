/*
 * Tests HttpProxy.MyRequest against LocalServer handlers, reading the outcome from RequestResult:
 * on success, result is a two-item list holding the body and the Location header; when error is
 * set, result is null. An empty 2xx body gives HttpProxy.Json_Success in place of the text, a 400
 * reply is a Server error whose Description is the reply body, and a refused connection is an
 * Internet error with a non-empty Description.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace SolriTor.Tests
{
    public class HttpProxyTests
    {
        [Fact]
        public void MyRequest_ReturnsTheBodyAndTheLocationHeader()
        {
            using (var server = new LocalServer(async context =>
            {
                string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                context.Response.Headers["Location"] = "/posts/7";
                // The echo puts the method, the X-Token header and the body on one line, so one
                // equality proves that each of them reached the server.
                await context.Response.WriteAsync(context.Request.Method + " " + context.Request.Headers["X-Token"] + " " + body);
            }))
            {
                var header = new List<QueryParameter> { new QueryParameter { Name = "X-Token", Value = "t0k" } };

                // wd carries the request body, and the header list adds X-Token to the request.
                RequestResult result = HttpProxy.NewInstance().MyRequest("POST", server.BaseAddress + "posts", header, wd: new StreamData("a=1&b=2"));

                Assert.Equal(new List<string> { "POST t0k a=1&b=2", "/posts/7" }, result.result);
            }
        }

        [Fact]
        public void MyRequest_GivesJsonSuccessForAnEmptyReply()
        {
            using (var server = new LocalServer(context => System.Threading.Tasks.Task.CompletedTask))
            {
                // With no Location header in the reply, the second item is null.
                RequestResult result = HttpProxy.NewInstance().MyRequest("GET", server.BaseAddress);

                Assert.Equal(new List<string> { HttpProxy.Json_Success, null }, result.result);
            }
        }

        [Fact]
        public void MyRequest_ReportsAnErrorStatusAsServerWithTheReplyBody()
        {
            using (var server = new LocalServer(context =>
            {
                context.Response.StatusCode = 400;
                return context.Response.WriteAsync("{\"error\":\"bad request\"}");
            }))
            {
                RequestResult result = HttpProxy.NewInstance().MyRequest("PUT", server.BaseAddress);

                Assert.Null(result.result);
                Assert.Equal(ErrorSource.Server, result.error.Source);
                Assert.Equal("{\"error\":\"bad request\"}", result.error.Description);
            }
        }

        [Fact]
        public void MyRequest_ReportsARefusedConnectionAsInternet()
        {
            RequestResult result = HttpProxy.NewInstance().MyRequest("GET", LocalServer.RefusedAddress());

            Assert.Null(result.result);
            Assert.Equal(ErrorSource.Internet, result.error.Source);
            Assert.NotEqual("", result.error.Description);
        }
    }
}
