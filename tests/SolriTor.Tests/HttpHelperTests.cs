/*
 * Tests HttpGetHelper and HttpPostHelper against a LocalServer by subscribing to
 * DownloadStringCompleted, completing a TaskCompletionSource from the handler and blocking on it
 * for up to 30 seconds. The GET tests check that the reply body comes back as Result and that a
 * refused connection gives an Error with a null Result. The POST test checks that text fields, a
 * number and a byte array arrive as one multipart form, with the bytes as a file part named file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace SolriTor.Tests
{
    public class HttpHelperTests
    {
        static DownloadStringCompletedEventArgs Wait(TaskCompletionSource<DownloadStringCompletedEventArgs> done)
        {
            // A timeout fails the test with this message rather than leaving it blocked; Result is
            // read only after the wait has succeeded, so it cannot block again.
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(30)), "DownloadStringCompleted was not raised.");
            return done.Task.Result;
        }

        static DownloadStringCompletedEventArgs Get(string url)
        {
            var done = new TaskCompletionSource<DownloadStringCompletedEventArgs>();
            var helper = new HttpGetHelper();
            // TrySetResult tolerates the event being raised a second time, where SetResult would
            // throw on the helper's thread.
            helper.DownloadStringCompleted += (sender, e) => done.TrySetResult(e);
            helper.ExecuteGetReuqest(url);
            return Wait(done);
        }

        [Fact]
        public void ExecuteGetReuqest_RaisesTheReplyText()
        {
            using (var server = new LocalServer(context => context.Response.WriteAsync("reply to " + context.Request.Path)))
            {
                DownloadStringCompletedEventArgs e = Get(server.BaseAddress + "status");

                Assert.Null(e.Error);
                Assert.Equal("reply to /status", e.Result);
            }
        }

        [Fact]
        public void ExecuteGetReuqest_RaisesAnErrorWhenTheConnectionIsRefused()
        {
            DownloadStringCompletedEventArgs e = Get(LocalServer.RefusedAddress());

            Assert.NotNull(e.Error);
            Assert.Null(e.Result);
        }

        [Fact]
        public void PostData_SendsEachTextFieldAndTheFileExactly_WhereverTheFileStands()
        {
            IFormCollection received = null;
            byte[] fileBytes = null;
            using (var server = new LocalServer(async context =>
            {
                received = await context.Request.ReadFormAsync();
                var copy = new MemoryStream();
                await received.Files["file"].CopyToAsync(copy);
                fileBytes = copy.ToArray();
                await context.Response.WriteAsync("posted");
            }))
            {
                var done = new TaskCompletionSource<DownloadStringCompletedEventArgs>();
                var helper = new HttpPostHelper();
                helper.DownloadStringCompleted += (sender, e) => done.TrySetResult(e);
                // The bytes include CR LF, a zero and 0xFF, so any text decoding or line-ending
                // change applied to the file part would alter fileBytes and fail the last assert.
                byte[] photo = { 0xFF, 0xD8, 0x0D, 0x0A, 0x00, 0xFF };
                // The byte array sits between text fields, so source and count, which come after
                // it, show that the file part does not end the form early; the int 1 must arrive
                // as the text "1".
                helper.PostData(server.BaseAddress + "upload", new Dictionary<string, object>
                {
                    { "status", "héllo wörld" },
                    { "photo.jpg", photo },
                    { "source", "app" },
                    { "count", 1 },
                });

                DownloadStringCompletedEventArgs reply = Wait(done);

                Assert.Null(reply.Error);
                Assert.Equal("posted", reply.Result);
                Assert.Equal("héllo wörld", received["status"]);
                Assert.Equal("app", received["source"]);
                Assert.Equal("1", received["count"]);
                // The dictionary key of the byte array becomes the part's file name, while the
                // part itself is named file.
                Assert.Equal("photo.jpg", received.Files["file"].FileName);
                Assert.Equal(photo, fileBytes);
            }
        }
    }
}
