// Session server stand-in: WebSocket on ws://127.0.0.1:8899/ relaying each text message to the other connected clients.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs
{
    public static class SessionServer
    {
        public const string DefaultUrl = "http://127.0.0.1:8899";

        public static void Main(string[] args)
        {
            var config = new ConfigurationBuilder().AddCommandLine(args).Build();
            Build(config["urls"] ?? DefaultUrl).Run();
        }

        /// <summary>
        /// Builds the server on the given url (port 0 picks a free port; read it from Urls after start).
        /// </summary>
        public static WebApplication Build(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            app.UseWebSockets();
            // Each client with the lock that keeps its sends one at a time.
            var clients = new ConcurrentDictionary<WebSocket, SemaphoreSlim>();
            app.Run(async context =>
            {
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                    return;
                }
                using var socket = await context.WebSockets.AcceptWebSocketAsync();
                clients[socket] = new SemaphoreSlim(1);
                try
                {
                    await Relay(socket, clients, app.Lifetime.ApplicationStopping);
                }
                catch (Exception)
                {
                    // the client went away without closing, or the server is stopping
                }
                finally
                {
                    clients.TryRemove(socket, out _);
                }
            });
            return app;
        }

        private static async Task Relay(WebSocket socket, ConcurrentDictionary<WebSocket, SemaphoreSlim> clients, CancellationToken stopping)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (true)
            {
                var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), stopping);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage)
                    continue;
                var data = message.ToArray();
                message.SetLength(0);
                if (result.MessageType != WebSocketMessageType.Text)
                    continue;
                foreach (var other in clients)
                {
                    if (other.Key == socket)
                        continue;
                    await other.Value.WaitAsync();
                    try
                    {
                        await other.Key.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                    catch (Exception)
                    {
                        // that client is gone; its own loop removes it
                    }
                    finally
                    {
                        other.Value.Release();
                    }
                }
            }
        }
    }
}
