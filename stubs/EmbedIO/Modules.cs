// The modules of the EmbedIO stand-in (see WebServer.cs): Web API controllers, actions, static
// folders, CORS and local sessions. A module takes a request whose path lies under its base route;
// when it has nothing for that path it passes, and the next registered module is tried.
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Reflection;

namespace EmbedIO
{
    /// <summary>Base of the modules given to WebServer.WithModule.</summary>
    public abstract class WebModuleBase
    {
        private protected WebModuleBase(string baseRoute)
        {
            if (string.IsNullOrEmpty(baseRoute) || baseRoute[0] != '/') throw new ArgumentException("A base route starts with '/'.", nameof(baseRoute));
            BaseRoute = baseRoute.Length > 1 ? baseRoute.TrimEnd('/') : baseRoute;
        }

        internal string BaseRoute { get; }

        /// <summary>True when the path lies under the base route; relativePath is the rest, starting with '/'.</summary>
        internal bool Matches(string path, out string relativePath)
        {
            relativePath = null;
            if (BaseRoute == "/") relativePath = path;
            else if (path == BaseRoute) relativePath = "/";
            else if (path.StartsWith(BaseRoute + "/", StringComparison.Ordinal)) relativePath = path[BaseRoute.Length..];
            return relativePath != null;
        }

        /// <summary>Returns false to pass the request on to the next module.</summary>
        internal abstract Task<bool> HandleAsync(ListenerContext context, string relativePath);

        internal static bool VerbMatches(HttpVerbs verb, string method) =>
            verb == HttpVerbs.Any || string.Equals(verb.ToString(), method, StringComparison.OrdinalIgnoreCase);
    }

    internal sealed class CorsModule : WebModuleBase
    {
        private readonly string origins;
        private readonly string headers;
        private readonly string methods;

        internal CorsModule(string origins, string headers, string methods) : base("/")
        {
            this.origins = origins;
            this.headers = headers;
            this.methods = methods;
        }

        internal override Task<bool> HandleAsync(ListenerContext context, string relativePath)
        {
            var request = context.Request;
            var response = context.Response;
            var origin = request.Headers["Origin"];
            if (origins == "*")
            {
                response.AddHeader("Access-Control-Allow-Origin", "*");
            }
            else if (origin != null && origins.Split(',', StringSplitOptions.TrimEntries).Contains(origin, StringComparer.OrdinalIgnoreCase))
            {
                response.AddHeader("Access-Control-Allow-Origin", origin);
                response.AddHeader("Vary", "Origin");
            }
            else
            {
                return Task.FromResult(false);
            }

            var requestedMethod = request.Headers["Access-Control-Request-Method"];
            if (request.HttpMethod != "OPTIONS" || requestedMethod == null) return Task.FromResult(false);

            // A preflight request: answered here, it never reaches a handler.
            var requestedHeaders = request.Headers["Access-Control-Request-Headers"];
            response.AddHeader("Access-Control-Allow-Methods", methods == "*" ? requestedMethod : methods);
            if (!string.IsNullOrEmpty(requestedHeaders)) response.AddHeader("Access-Control-Allow-Headers", headers == "*" ? requestedHeaders : headers);
            response.StatusCode = (int)HttpStatusCode.NoContent;
            return Task.FromResult(true);
        }
    }

    internal sealed class LocalSessionModule : WebModuleBase
    {
        private const string CookieName = "__session";
        private static readonly TimeSpan Expiry = TimeSpan.FromMinutes(30);
        private readonly ConcurrentDictionary<string, DateTime> sessions = new();

        internal LocalSessionModule() : base("/") { }

        internal override Task<bool> HandleAsync(ListenerContext context, string relativePath)
        {
            var now = DateTime.UtcNow;
            var id = context.Request.Cookies[CookieName]?.Value;
            if (id == null || !sessions.TryGetValue(id, out var lastSeen) || now - lastSeen > Expiry)
            {
                foreach (var session in sessions)
                {
                    if (now - session.Value > Expiry) sessions.TryRemove(session.Key, out _);
                }
                id = Guid.NewGuid().ToString("N");
                context.Response.AppendHeader("Set-Cookie", $"{CookieName}={id}; Path=/; HttpOnly");
            }
            sessions[id] = now;
            return Task.FromResult(false);
        }
    }
}

namespace EmbedIO.Routing
{
    /// <summary>Marks a controller method as the handler of one verb and path under the module's base route.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(HttpVerbs verb, string route)
        {
            Verb = verb;
            Route = route;
        }

        internal HttpVerbs Verb { get; }
        internal string Route { get; }
    }
}

namespace EmbedIO.WebApi
{
    using EmbedIO.Routing;

    /// <summary>Base of the app's controllers: one instance per request.</summary>
    public abstract class WebApiController
    {
        public IHttpContext HttpContext { get; internal set; }
    }

    /// <summary>
    /// Routes requests to [Route] methods of its controllers. Handler methods take no parameters and
    /// return void, Task, a value or Task of a value; a value goes out through the serializer.
    /// A known path asked with another verb gets 405.
    /// </summary>
    public class WebApiModule : WebModuleBase
    {
        private readonly ResponseSerializerCallback serializer;
        private readonly List<Handler> handlers = new();

        public WebApiModule(string baseRoute, ResponseSerializerCallback serializer) : base(baseRoute)
        {
            this.serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        }

        public WebApiModule WithController<TController>() where TController : WebApiController, new()
        {
            foreach (var method in typeof(TController).GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (var route in method.GetCustomAttributes<RouteAttribute>())
                {
                    if (method.GetParameters().Length > 0)
                        throw new NotSupportedException($"{typeof(TController).Name}.{method.Name}: route handlers take no parameters here.");
                    var returnType = method.ReturnType;
                    var isTask = typeof(Task).IsAssignableFrom(returnType);
                    handlers.Add(new Handler(
                        route.Verb,
                        NormalizePath(route.Route),
                        () => new TController(),
                        method,
                        returnType != typeof(void) && returnType != typeof(Task),
                        isTask && returnType.IsGenericType ? returnType.GetProperty("Result") : null));
                }
            }
            return this;
        }

        internal override async Task<bool> HandleAsync(ListenerContext context, string relativePath)
        {
            var path = NormalizePath(relativePath);
            var onPath = handlers.Where(h => h.Path == path).ToList();
            if (onPath.Count == 0) return false;
            var handler = onPath.FirstOrDefault(h => VerbMatches(h.Verb, context.Request.HttpMethod));
            if (handler == null)
            {
                context.Response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
                return true;
            }

            var controller = handler.Create();
            controller.HttpContext = context;
            var result = handler.Method.Invoke(controller, BindingFlags.DoNotWrapExceptions, null, null, null);
            if (result is Task task)
            {
                await task.ConfigureAwait(false);
                result = handler.TaskResult?.GetValue(task);
            }
            if (handler.HasResult) await serializer(context, result).ConfigureAwait(false);
            return true;
        }

        private static string NormalizePath(string path)
        {
            path = "/" + (path ?? "").Trim('/');
            return path;
        }

        private sealed record Handler(HttpVerbs Verb, string Path, Func<WebApiController> Create, MethodInfo Method, bool HasResult, PropertyInfo TaskResult);
    }
}

namespace EmbedIO.Actions
{
    /// <summary>Runs one callback for every request under its base route that has the given verb.</summary>
    public class ActionModule : WebModuleBase
    {
        private readonly HttpVerbs verb;
        private readonly RequestHandlerCallback handler;

        public ActionModule(string baseRoute, HttpVerbs verb, RequestHandlerCallback handler) : base(baseRoute)
        {
            this.verb = verb;
            this.handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        internal override async Task<bool> HandleAsync(ListenerContext context, string relativePath)
        {
            if (!VerbMatches(verb, context.Request.HttpMethod)) return false;
            await handler(context).ConfigureAwait(false);
            return true;
        }
    }
}

namespace EmbedIO.Files
{
    /// <summary>
    /// Serves the files of one folder for GET and HEAD (made by WebServer.WithStaticFolder). A
    /// cacheable folder sends Last-Modified and a day's max-age and answers If-Modified-Since with
    /// 304; another sends no-store. A missing file passes the request on.
    /// </summary>
    public sealed class FileModule : WebModuleBase
    {
        private static readonly Dictionary<string, string> ContentTypes = new(StringComparer.OrdinalIgnoreCase)
        {
            [".html"] = "text/html; charset=utf-8", [".htm"] = "text/html; charset=utf-8", [".js"] = "text/javascript; charset=utf-8",
            [".css"] = "text/css; charset=utf-8", [".json"] = "application/json; charset=utf-8", [".txt"] = "text/plain; charset=utf-8",
            [".svg"] = "image/svg+xml", [".png"] = "image/png", [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg", [".gif"] = "image/gif",
            [".bmp"] = "image/bmp", [".webp"] = "image/webp", [".ico"] = "image/x-icon", [".woff"] = "font/woff", [".woff2"] = "font/woff2",
            [".ttf"] = "font/ttf", [".zip"] = "application/zip",
        };

        private readonly string root;
        private readonly bool isCacheable;

        internal FileModule(string baseRoute, string fileSystemPath, bool isCacheable) : base(baseRoute)
        {
            root = Path.GetFullPath(fileSystemPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            this.isCacheable = isCacheable;
        }

        internal override async Task<bool> HandleAsync(ListenerContext context, string relativePath)
        {
            var method = context.Request.HttpMethod;
            if (method != "GET" && method != "HEAD") return false;
            var fullPath = Path.GetFullPath(Path.Combine(root, relativePath.TrimStart('/')));
            if (!(fullPath + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.Ordinal)) return false;
            if (Directory.Exists(fullPath)) fullPath = Path.Combine(fullPath, "index.html");
            var file = new FileInfo(fullPath);
            if (!file.Exists) return false;

            var response = context.Response;
            if (isCacheable)
            {
                var modified = file.LastWriteTimeUtc.AddTicks(-(file.LastWriteTimeUtc.Ticks % TimeSpan.TicksPerSecond));
                response.AddHeader("Last-Modified", modified.ToString("R"));
                response.AddHeader("Cache-Control", "public, max-age=86400");
                if (DateTime.TryParse(context.Request.Headers["If-Modified-Since"], CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var since) && modified <= since)
                {
                    response.StatusCode = (int)HttpStatusCode.NotModified;
                    return true;
                }
            }
            else
            {
                response.AddHeader("Cache-Control", "no-store");
            }
            response.ContentType = ContentTypes.GetValueOrDefault(file.Extension, "application/octet-stream");
            response.ContentLength64 = file.Length;
            if (method == "HEAD") return true;
            await using var stream = file.OpenRead();
            await stream.CopyToAsync(response.OutputStream).ConfigureAwait(false);
            return true;
        }
    }
}
