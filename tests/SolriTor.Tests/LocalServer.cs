using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace SolriTor.Tests
{
    /// <summary>
    /// A server on 127.0.0.1 and a free port that answers every request with the given handler.
    /// </summary>
    sealed class LocalServer : IDisposable
    {
        readonly WebApplication _app;

        public LocalServer(RequestDelegate handler)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            _app = builder.Build();
            _app.Run(handler);
            _app.StartAsync().GetAwaiter().GetResult();
            BaseAddress = _app.Urls.First() + "/";
        }

        public string BaseAddress { get; private set; }

        /// <summary>
        /// An address on this machine where nothing listens, so a connection is refused.
        /// </summary>
        public static string RefusedAddress()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
        }
    }
}
