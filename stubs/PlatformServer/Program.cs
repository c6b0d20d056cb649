// Platform stand-in: the platform's web service on loopback; the licence binding always refuses, the latest version comes from version.json.
using System;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace Stubs
{
    public static class PlatformServer
    {
        /// <summary>
        /// The message of every refused binding.
        /// </summary>
        public const string RefusalMessage = "激活码无效或已作废";

        public static WebApplication Build(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            // A licence server stand-in: it never accepts, whatever it is sent.
            app.MapPost("/v1/group/binding", () =>
                Results.Json(new { IsValid = false, ErrorMsg = RefusalMessage, Data = (object)null }, new JsonSerializerOptions()));

            app.MapGet("/v1/version/last", () => Results.Text(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "version.json")), "application/json"));

            return app;
        }

        public static void Main(string[] args)
        {
            Build(new ConfigurationBuilder().AddCommandLine(args).Build()["urls"] ?? "http://127.0.0.1:5080").Run();
        }
    }
}
