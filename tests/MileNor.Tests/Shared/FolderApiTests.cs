/*
 * Checks FolderAPI's requests and errors against a one-request HttpListener, then the status rules
 * behind IsSuccessStatusCode and IsSuccessful. Each test calls ServeOnce before the API, because
 * the listener must be running when the request arrives. The returned task finishes only after the
 * reply is sent and the listener is stopped.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using MileNor.Shared.ClientAPIs;
using MileNor.Shared.Extensions;
using MileNor.Shared.Interfaces;
using RestSharp;
using Xunit;

namespace MileNor.Tests.Shared
{
    public class FolderApiTests
    {
        /// <summary>
        /// Its keys are the ones expected back in the request headers.
        /// </summary>
        class Config : IApiConfiguration
        {
            public string ApplicationAPIHost { get; set; }
            public string LicenseKey => "lic-1";
            public string FunctionKey => "fn-1";
            public bool IsInitialized => true;
        }

        /// <summary>Serves one request on 127.0.0.1 with the given status and body; returns what it was sent.</summary>
        static Task<string> ServeOnce(int status, string body, out string host)
        {
            int port = LocalPort.Free();
            host = $"http://127.0.0.1:{port}/api";
            var listener = new HttpListener();
            // The listener takes the port's root, so any path sent to that port is served,
            // including the /api paths.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            // The listener is started here rather than inside the task, so a request made right
            // after ServeOnce returns finds the port open.
            listener.Start();
            return Task.Run(() =>
            {
                var context = listener.GetContext();
                string sent;
                using (var reader = new StreamReader(context.Request.InputStream))
                    sent = $"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {context.Request.Headers["x-functions-key"]} {context.Request.Headers["x-lic-id"]} {reader.ReadToEnd()}";
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                listener.Stop();
                return sent;
            });
        }

        [Fact]
        public void AddFolder_PostsNameToParentAndReadsCreatedFolder()
        {
            var served = ServeOnce(201, "{\"folderItemId\":9,\"parentId\":7,\"name\":\"Red Zone\",\"createdAt\":\"2024-01-02T00:00:00\"}", out var host);
            IFolderAPI api = new FolderAPI(new Config { ApplicationAPIHost = host });

            var folder = api.AddFolder(7, "Red Zone");

            // Result waits for the served task; the function and license keys arrive in their
            // headers and the name arrives as a JSON body.
            Assert.Equal("POST /api/folders/7 fn-1 lic-1 {\"name\":\"Red Zone\"}", served.Result);
            Assert.Equal(9, folder.FolderItemId);
            Assert.Equal("Red Zone", folder.Name);
        }

        [Fact]
        public void FailedReply_RaisesRestExceptionNamingTheAddress()
        {
            var served = ServeOnce(404, "{}", out var host);
            IFolderAPI api = new FolderAPI(new Config { ApplicationAPIHost = host });

            var ex = Assert.Throws<RestException>(() => api.RemoveFolder(5));

            // Waits for the listener to finish replying and stop before the message is checked.
            served.Wait();
            Assert.Contains($"{host}/folders/5", ex.Message);
            Assert.Contains("404", ex.Message);
            Assert.False(ex.IsTimeout);
            // A timed-out response, built without any request, is enough for CreateException to
            // mark the exception as a timeout.
            var timedOut = new RestResponse { ResponseStatus = ResponseStatus.TimedOut };
            Assert.True(RestException.CreateException(new Uri(host), timedOut, "Loading").IsTimeout);
        }

        [Fact]
        public void Success_Is200To399AndCompleted()
        {
            // Success is 200 through 399, so 199 and 400 fail; IsSuccessful also needs
            // ResponseStatus Completed, so 200 with Aborted fails.
            Assert.False(((HttpStatusCode)199).IsSuccessStatusCode());
            Assert.True(HttpStatusCode.OK.IsSuccessStatusCode());
            Assert.True(((HttpStatusCode)399).IsSuccessStatusCode());
            Assert.False(HttpStatusCode.BadRequest.IsSuccessStatusCode());
            Assert.True(new RestResponse { StatusCode = HttpStatusCode.Found, ResponseStatus = ResponseStatus.Completed }.IsSuccessful());
            Assert.False(new RestResponse { StatusCode = HttpStatusCode.OK, ResponseStatus = ResponseStatus.Aborted }.IsSuccessful());
        }
    }
}
