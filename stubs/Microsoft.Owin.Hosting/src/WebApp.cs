// Stand-in for Microsoft.Owin.Hosting's WebApp and the Microsoft.Owin.Host.HttpListener server, which NuGet
// does not serve here. WebApp.Start builds the app with Microsoft.Owin's AppBuilder and serves it over
// System.Net.HttpListener: plain HTTP requests and streamed responses (what SignalR's long-polling and
// server-sent-events transports need); no WebSockets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Builder;
using Owin;

namespace Microsoft.Owin.Hosting
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class WebApp
    {
        // Starts serving the app that startup builds at url (an http:// or https:// prefix); dispose to stop.
        public static IDisposable Start(string url, Action<IAppBuilder> startup)
        {
            return new ListenerServer(url, startup);
        }
    }

    internal sealed class ListenerServer : IDisposable
    {
        private readonly CancellationTokenSource appDisposing = new CancellationTokenSource();
        private readonly HttpListener listener = new HttpListener();
        private readonly AppFunc app;
        private readonly string pathBase;

        public ListenerServer(string url, Action<IAppBuilder> startup)
        {
            if (!url.EndsWith("/"))
                url += "/";
            pathBase = new Uri(url).AbsolutePath.TrimEnd('/');

            // Microsoft.Owin's AppBuilder implements the signed Owin's IAppBuilder, which is this stand-in at run time.
            var builder = (IAppBuilder)(object)new AppBuilder();
            // Only the app-disposing token goes into the builder's properties in this stub; the
            // Katana host also adds entries such as host.Addresses and host.TraceOutput, so
            // startup code that reads them finds nothing here.
            builder.Properties["host.OnAppDisposing"] = appDisposing.Token;
            startup(builder);
            app = (AppFunc)builder.Build(typeof(AppFunc));

            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(Listen);
        }

        private async Task Listen()
        {
            while (!appDisposing.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    if (appDisposing.IsCancellationRequested || !listener.IsListening)
                        return;
                    continue;
                }
                var ignored = Task.Run(() => Serve(context));
            }
        }

        private async Task Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            using (var callCancelled = CancellationTokenSource.CreateLinkedTokenSource(appDisposing.Token))
            {
                var env = new Dictionary<string, object>(StringComparer.Ordinal);
                var requestHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in request.Headers.AllKeys)
                    requestHeaders[name] = request.Headers.GetValues(name);
                var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                var body = new ResponseBody(response, env, responseHeaders, callCancelled);

                string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                if (pathBase.Length > 0 && path.StartsWith(pathBase, StringComparison.OrdinalIgnoreCase))
                    path = path.Substring(pathBase.Length);
                int query = request.RawUrl.IndexOf('?');

                env["owin.Version"] = "1.0";
                env["owin.CallCancelled"] = callCancelled.Token;
                env["owin.RequestMethod"] = request.HttpMethod;
                env["owin.RequestScheme"] = request.Url.Scheme;
                env["owin.RequestPathBase"] = pathBase;
                env["owin.RequestPath"] = path;
                env["owin.RequestQueryString"] = query < 0 ? "" : request.RawUrl.Substring(query + 1);
                env["owin.RequestProtocol"] = "HTTP/" + request.ProtocolVersion.ToString(2);
                env["owin.RequestHeaders"] = requestHeaders;
                env["owin.RequestBody"] = request.InputStream;
                env["owin.ResponseHeaders"] = responseHeaders;
                env["owin.ResponseBody"] = body;
                env["owin.ResponseStatusCode"] = 200;
                env["server.RemoteIpAddress"] = request.RemoteEndPoint.Address.ToString();
                env["server.RemotePort"] = request.RemoteEndPoint.Port.ToString();
                env["server.LocalIpAddress"] = request.LocalEndPoint.Address.ToString();
                env["server.LocalPort"] = request.LocalEndPoint.Port.ToString();
                env["server.User"] = context.User;

                try
                {
                    await app(env).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    if (body.HeadersSent)
                    {
                        response.Abort();
                        return;
                    }
                    env["owin.ResponseStatusCode"] = 500;
                    responseHeaders.Clear();
                }
                try
                {
                    body.SendHeaders();
                    response.Close();
                }
                catch (Exception)
                {
                    response.Abort();
                }
            }
        }

        public void Dispose()
        {
            appDisposing.Cancel();
            listener.Close();
        }
    }

    // The response stream given to the app: sends the status and headers before the first byte and
    // cancels the call when the client can no longer be written to.
    internal sealed class ResponseBody : Stream
    {
        private readonly HttpListenerResponse response;
        private readonly IDictionary<string, object> env;
        private readonly IDictionary<string, string[]> headers;
        private readonly CancellationTokenSource callCancelled;

        public ResponseBody(HttpListenerResponse response, IDictionary<string, object> env,
            IDictionary<string, string[]> headers, CancellationTokenSource callCancelled)
        {
            this.response = response;
            this.env = env;
            this.headers = headers;
            this.callCancelled = callCancelled;
        }

        public bool HeadersSent { get; private set; }

        public void SendHeaders()
        {
            if (HeadersSent)
                return;
            HeadersSent = true;
            response.StatusCode = (int)env["owin.ResponseStatusCode"];
            object reason;
            if (env.TryGetValue("owin.ResponseReasonPhrase", out reason) && reason is string)
                response.StatusDescription = (string)reason;
            foreach (var header in headers)
            {
                string value = string.Join(",", header.Value);
                if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                    response.ContentLength64 = long.Parse(value);
                else if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    response.ContentType = value;
                else if (header.Key.Equals("Connection", StringComparison.OrdinalIgnoreCase))
                    response.KeepAlive = !value.Equals("close", StringComparison.OrdinalIgnoreCase);
                else if (!header.Key.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                    && !header.Key.Equals("Keep-Alive", StringComparison.OrdinalIgnoreCase))
                    foreach (string item in header.Value)
                        response.AppendHeader(header.Key, item);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                SendHeaders();
                response.OutputStream.Write(buffer, offset, count);
            }
            catch (Exception)
            {
                Cancel();
                throw;
            }
        }

        /// <summary>
        /// This ignores the cancellation token and writes synchronously before returning a
        /// completed task, so a cancelled token does not stop the write. A failed write throws from
        /// this call itself rather than returning a faulted task, unlike the base
        /// Stream.WriteAsync, which gives a cancelled task when the token is already cancelled.
        /// </summary>
        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            Write(buffer, offset, count);
            return Task.FromResult(0);
        }

        public override void Flush()
        {
            try
            {
                SendHeaders();
                response.OutputStream.Flush();
            }
            catch (Exception)
            {
                Cancel();
                throw;
            }
        }

        /// <summary>
        /// The token is ignored here as well: the flush runs synchronously, and any error is thrown
        /// straight from this call.
        /// </summary>
        public override Task FlushAsync(CancellationToken cancellationToken)
        {
            Flush();
            return Task.FromResult(0);
        }

        private void Cancel()
        {
            try
            {
                callCancelled.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
