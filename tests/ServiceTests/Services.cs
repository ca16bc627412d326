/*
 * Shared client helpers that post and get against the running services and read bodies as text.
 * They also list a service class's typed operations by reflection. Root and Repository are read
 * once from the environment and the test binaries' folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel.Web;
using System.Text;

namespace ServiceTests
{
    /// <summary>The running services (start.sh), each with its own cookie jar, so one client's session holds across calls.</summary>
    public class Services
    {
        public static readonly string Root = Environment.GetEnvironmentVariable("SERVICES_URL") ?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080");
        /// <summary>
        /// Five levels up from the test binaries' folder, so from tests/ServiceTests/bin/Debug/x/
        /// it is the folder that holds tests.
        /// </summary>
        public static readonly string Repository = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        public const string DranoTro = "/ZalviVia/DranoTro.svc";
        public const string DranoTroOBNORA = "/ZalviViaOBNORA/DranoTroOBNORA.svc";
        public const string DranoTroMSEC = "/ZalviViaOBNORA/DranoTroMSEC.svc";

        /// <summary>
        /// xUnit builds a new test class instance per test, so each test gets a fresh Services and
        /// empty cookies.
        /// </summary>
        private readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public HttpResponseMessage Send(HttpMethod method, string path, string body = null, string contentType = "application/json")
        {
            var request = new HttpRequestMessage(method, Root + path);
            // A null body, as in Get, sends no content and so no Content-Type.
            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, contentType);
            }
            // Blocks on the response, so every helper here is synchronous.
            return _client.SendAsync(request).Result;
        }

        public HttpResponseMessage Post(string path, string body, string contentType = "application/json")
        {
            return Send(HttpMethod.Post, path, body, contentType);
        }

        /// <summary>
        /// For raw bytes or multipart forms, where the content sets its own Content-Type.
        /// </summary>
        public HttpResponseMessage Post(string path, HttpContent content)
        {
            return _client.PostAsync(Root + path, content).Result;
        }

        public HttpResponseMessage Get(string path)
        {
            return Send(HttpMethod.Get, path);
        }

        public static string Text(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The typed business operations of a service class: every operation but the entity and file ones.</summary>
        public static IEnumerable<string> TypedOperations(Type service)
        {
            // Excluded by name, so every overload with one of these names is left out.
            var others = new[] { "Create", "Save", "Delete", "FileUpload", "FileDownload", "ICSFileDownload", "DownloadFolder", "SaveCartWorkflowData", "UploadCusImageMobile" };
            return service.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => m.IsDefined(typeof(WebInvokeAttribute)) && !others.Contains(m.Name))
                .Select(m => m.Name);
        }
    }
}
