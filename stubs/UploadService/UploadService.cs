// Stand-in for the microblogging service's photo upload endpoint, which no machine here reaches:
// POST /2/statuses/upload.json on ASP.NET Core's own server, bound to 127.0.0.1 on a free port. It
// reads the multipart form and answers the new post computed from it, or an error; it stores nothing.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace SolriTor.Stubs
{
    public sealed class UploadService : IAsyncDisposable
    {
        const string UploadPath = "/2/statuses/upload.json";

        static long _lastId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 1000;

        readonly WebApplication _app;

        UploadService(WebApplication app)
        {
            _app = app;
            BaseAddress = app.Urls.First() + "/";
        }

        /// <summary>
        /// The address to set as SdkData.UploadUri, such as "http://127.0.0.1:40123/".
        /// </summary>
        public string BaseAddress { get; private set; }

        public static async Task<UploadService> StartAsync()
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            WebApplication app = builder.Build();
            app.MapPost(UploadPath, Upload);
            await app.StartAsync();
            return new UploadService(app);
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }

        static async Task<IResult> Upload(HttpRequest request)
        {
            IFormCollection form = await request.ReadFormAsync();
            // Any non-empty access_token passes here, unlike the real service, which rejects a
            // token it did not issue or that has expired.
            if (string.IsNullOrEmpty(form["access_token"]))
            {
                return Error(StatusCodes.Status401Unauthorized, "access_token is missing");
            }
            if (form.Files["pic"] == null)
            {
                return Error(StatusCodes.Status400BadRequest, "pic is missing");
            }

            object geo = null;
            if (!string.IsNullOrEmpty(form["lat"]) && !string.IsNullOrEmpty(form["long"]))
            {
                geo = new
                {
                    type = "Point",
                    coordinates = new[] { double.Parse(form["lat"], CultureInfo.InvariantCulture), double.Parse(form["long"], CultureInfo.InvariantCulture) },
                };
            }
            long id = Interlocked.Increment(ref _lastId);
            string idstr = id.ToString(CultureInfo.InvariantCulture);
            return Results.Json(new
            {
                created_at = DateTime.UtcNow.ToString("ddd MMM dd HH:mm:ss '+0000' yyyy", CultureInfo.InvariantCulture),
                id,
                idstr,
                mid = idstr,
                text = WebUtility.UrlDecode(form["status"]),
                geo,
                reposts_count = 0,
                comments_count = 0,
                attitudes_count = 0,
            });
        }

        static IResult Error(int status, string error)
        {
            return Results.Json(new { error, error_code = status, request = UploadPath }, statusCode: status);
        }
    }
}
