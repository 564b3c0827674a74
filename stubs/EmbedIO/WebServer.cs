// Stand-in for EmbedIO (embedded web server) and Swan (its helper library), which are not served
// here. Written from the app's own calls (003_WinApp/src/WebService, TransferDatabase): only the
// members the app uses, running over System.Net.HttpListener. Modules are tried in registration
// order; each request is served on its own task, so a slow handler does not hold up the others.
// Request bodies are read as JSON with Newtonsoft.Json, the library the app itself uses.
using System.IO.Compression;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace EmbedIO
{
    /// <summary>The request methods a route or action answers.</summary>
    public enum HttpVerbs { Any, Get, Post }

    /// <summary>Which listener runs the server; here every mode runs on System.Net.HttpListener.</summary>
    public enum HttpListenerMode { EmbedIO }

    public enum WebServerState { Created, Listening, Stopping, Stopped }

    public class WebServerStateChangedEventArgs : EventArgs
    {
        internal WebServerStateChangedEventArgs(WebServerState newState) { NewState = newState; }

        public WebServerState NewState { get; }
    }

    public class WebServerOptions
    {
        internal List<string> UrlPrefixes { get; } = new();
        internal HttpListenerMode Mode { get; private set; } = HttpListenerMode.EmbedIO;

        /// <summary>Adds a prefix such as "http://127.0.0.1:16890/" (a missing final slash is added).</summary>
        public WebServerOptions WithUrlPrefix(string urlPrefix)
        {
            if (string.IsNullOrWhiteSpace(urlPrefix)) throw new ArgumentException("A URL prefix is required.", nameof(urlPrefix));
            UrlPrefixes.Add(urlPrefix.EndsWith('/') ? urlPrefix : urlPrefix + "/");
            return this;
        }

        public WebServerOptions WithMode(HttpListenerMode mode)
        {
            Mode = mode;
            return this;
        }
    }

    public delegate Task RequestHandlerCallback(IHttpContext context);

    public delegate Task ResponseSerializerCallback(IHttpContext context, object data);

    /// <summary>One request and its response, as handlers see it.</summary>
    public interface IHttpContext
    {
        HttpListenerResponse Response { get; }

        /// <summary>The whole request body as text, in the request's charset.</summary>
        Task<string> GetRequestBodyAsStringAsync();

        /// <summary>The request body read as JSON (on any method, GET included); an empty body gives default(T).</summary>
        Task<TData> GetRequestDataAsync<TData>();

        /// <summary>Sends data as a JSON response.</summary>
        Task SendDataAsync(object data);

        /// <summary>A writer for the response body; disposing it completes the body.</summary>
        TextWriter OpenResponseText(Encoding encoding, bool disableBuffering, bool preferCompression);
    }

    internal sealed class ListenerContext : IHttpContext
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);
        private string body;

        internal ListenerContext(HttpListenerContext context)
        {
            Request = context.Request;
            Response = context.Response;
            Path = Uri.UnescapeDataString(Request.Url.AbsolutePath);
        }

        internal HttpListenerRequest Request { get; }
        internal string Path { get; }
        public HttpListenerResponse Response { get; }

        public async Task<string> GetRequestBodyAsStringAsync()
        {
            if (body == null)
            {
                using var reader = new StreamReader(Request.InputStream, Request.ContentEncoding ?? Utf8);
                body = await reader.ReadToEndAsync().ConfigureAwait(false);
            }
            return body;
        }

        public async Task<TData> GetRequestDataAsync<TData>()
        {
            var text = await GetRequestBodyAsStringAsync().ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<TData>(text);
        }

        public async Task SendDataAsync(object data)
        {
            var bytes = Utf8.GetBytes(JsonConvert.SerializeObject(data));
            Response.ContentType = "application/json; charset=utf-8";
            Response.ContentLength64 = bytes.Length;
            await Response.OutputStream.WriteAsync(bytes).ConfigureAwait(false);
        }

        public TextWriter OpenResponseText(Encoding encoding, bool disableBuffering, bool preferCompression)
        {
            Stream stream = disableBuffering ? Response.OutputStream : new BufferedResponseStream(Response);
            var acceptEncoding = Request.Headers["Accept-Encoding"] ?? "";
            if (preferCompression && acceptEncoding.Contains("gzip", StringComparison.OrdinalIgnoreCase))
            {
                Response.AddHeader("Content-Encoding", "gzip");
                stream = new GZipStream(stream, CompressionLevel.Fastest, disableBuffering);
                return new StreamWriter(stream, encoding ?? Utf8);
            }
            // The response stream itself is closed by the server once the handler has finished.
            return new StreamWriter(stream, encoding ?? Utf8, -1, disableBuffering);
        }

        /// <summary>Holds the body in memory, then sends it with its length when disposed.</summary>
        private sealed class BufferedResponseStream : MemoryStream
        {
            private HttpListenerResponse response;

            internal BufferedResponseStream(HttpListenerResponse response) { this.response = response; }

            protected override void Dispose(bool disposing)
            {
                if (disposing && response != null)
                {
                    var target = response;
                    response = null;
                    target.ContentLength64 = Length;
                    target.OutputStream.Write(GetBuffer(), 0, (int)Length);
                }
                base.Dispose(disposing);
            }
        }
    }

    public class WebServer
    {
        private readonly WebServerOptions options = new();
        private readonly List<WebModuleBase> modules = new();
        private WebServerState state = WebServerState.Created;

        public WebServer(Action<WebServerOptions> configure)
        {
            configure(options);
        }

        public event EventHandler<WebServerStateChangedEventArgs> StateChanged;

        /// <summary>Gives each client a session cookie, kept in memory and expiring after 30 idle minutes.</summary>
        public WebServer WithLocalSessionManager() => WithModule(new LocalSessionModule());

        /// <summary>Adds CORS headers to every response and answers preflight requests; each argument is "*" or a comma list.</summary>
        public WebServer WithCors(string origins, string headers, string methods) => WithModule(new CorsModule(origins, headers, methods));

        /// <summary>Serves files under fileSystemPath at baseRoute (a folder gives its index.html).</summary>
        public WebServer WithStaticFolder(string baseRoute, string fileSystemPath, bool isCacheable) =>
            WithModule(new Files.FileModule(baseRoute, fileSystemPath, isCacheable));

        public WebServer WithModule(WebModuleBase module)
        {
            ArgumentNullException.ThrowIfNull(module);
            if (state != WebServerState.Created) throw new InvalidOperationException("Modules are added before the server starts.");
            modules.Add(module);
            return this;
        }

        /// <summary>Listens until the token is cancelled. The listener is started before the first await.</summary>
        public async Task RunAsync(CancellationToken cancellationToken)
        {
            if (state != WebServerState.Created) throw new InvalidOperationException("The server has already been started.");
            if (options.UrlPrefixes.Count == 0) throw new InvalidOperationException("No URL prefix was given.");
            var listener = new HttpListener();
            foreach (var prefix in options.UrlPrefixes) listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
                SetState(WebServerState.Listening);
                using (cancellationToken.Register(listener.Stop))
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        var context = await listener.GetContextAsync().ConfigureAwait(false);
                        _ = Task.Run(() => HandleAsync(context));
                    }
                }
            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
            }
            finally
            {
                if (state == WebServerState.Listening) SetState(WebServerState.Stopping);
                listener.Close();
                SetState(WebServerState.Stopped);
            }
        }

        private void SetState(WebServerState newState)
        {
            state = newState;
            StateChanged?.Invoke(this, new WebServerStateChangedEventArgs(newState));
        }

        private async Task HandleAsync(HttpListenerContext listenerContext)
        {
            var context = new ListenerContext(listenerContext);
            try
            {
                var handled = false;
                foreach (var module in modules)
                {
                    if (module.Matches(context.Path, out var path) && await module.HandleAsync(context, path).ConfigureAwait(false))
                    {
                        handled = true;
                        break;
                    }
                }
                if (!handled) context.Response.StatusCode = (int)HttpStatusCode.NotFound;
            }
            catch (Exception ex)
            {
                try
                {
                    var bytes = Encoding.UTF8.GetBytes(ex.Message);
                    context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    await context.Response.OutputStream.WriteAsync(bytes).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // The response had already started or the client has gone.
                }
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }
    }
}
