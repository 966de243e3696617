using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BrateFen.Server;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrateFen.Tests
{
    // The replacement server in the test process on a free loopback port; the app is pointed at it by BRATEFEN_SERVER.
    public sealed class AppServer : IDisposable
    {
        WebApplication app;

        public string Url { get; }

        // What the server keeps (users, ratings, ...).
        public ServerState State => (ServerState)app.Services.GetService(typeof(ServerState));

        public AppServer()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped so the server can bind
            // that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Set before the start, so that anything in this process reading the variable sees
            // this server.
            Environment.SetEnvironmentVariable("BRATEFEN_SERVER", Url);
            Start();
        }

        public void Start()
        {
            app = ReplacementServer.Create(new[] { "--urls", Url });
            app.StartAsync().GetAwaiter().GetResult();
        }

        public void Stop()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        // A phone with nothing stored yet.
        public void FreshDevice()
        {
            // A new folder on every call, so nothing stored by an earlier phone is seen.
            Stubs.DeviceStorage.Folder = Path.Combine(Path.GetTempPath(), "bratefen-tests", Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            Stop();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppServer> { }
}
