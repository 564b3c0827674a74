// Stand-in for the Qiniu storage SDK, with only what SkuIconSync calls:
//   new UploadManager(10485760L, false).UploadFileAsync(filePath, key, token) -> HttpResult.Code
// plus the namespace Qiniu.Util that SettingViewModel.SyncCameraPrinter.cs imports (it holds UploadToken, below).
// It stores objects for real, over plain HTTP. The caller passes no host or bucket, only the upload
// token that the cloud hands out, so both come from that token. Token format of this stand-in
// (no signature is computed or checked): the part after the last ':' (or the whole token) is the
// put policy as base64url JSON, {"scope":"<bucket>[:<key>]","upHost":"http://127.0.0.1:<port>"}
// (an upHost without a scheme gets "http://");
// a real-shaped "accessKey:sign:policy" token parses the same way. The upload is one request
// whatever the file size (the size threshold and the flag are accepted and ignored):
//   PUT {upHost}/{bucket}/{key}   body = the file's bytes, Content-Type from the file extension
//   (image/png, image/jpeg, image/gif, image/bmp, image/webp, else application/octet-stream),
//   header Authorization: UpToken {token}
// Each '/'-separated part of the bucket and key is percent-encoded (Uri.EscapeDataString).
// HttpResult.Code is the HTTP status the server answers (200 = stored). Without a request
// answered (token unreadable or without upHost/scope, file missing, connection failed) Code is -1:
// nothing is thrown, the caller only looks at Code.
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Qiniu.Http;

namespace Qiniu.IO
{
    public class UploadManager
    {
        private static readonly HttpClient Http = new HttpClient();

        public UploadManager(long putThreshold, bool useCdnDomains)
        {
        }

        public async Task<HttpResult> UploadFileAsync(string localFile, string saveKey, string token)
        {
            try
            {
                if (!Util.UploadToken.TryRead(token, out string bucket, out string upHost))
                {
                    return new HttpResult { Code = -1 };
                }
                byte[] body = await File.ReadAllBytesAsync(localFile);
                upHost = upHost.Trim().TrimEnd('/');
                string url = $"{(upHost.Contains("://") ? upHost : "http://" + upHost)}/{Escape(bucket)}/{Escape(saveKey)}";
                using var request = new HttpRequestMessage(HttpMethod.Put, url);
                request.Content = new ByteArrayContent(body);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue(ContentTypeOf(localFile));
                request.Headers.TryAddWithoutValidation("Authorization", "UpToken " + token);
                using HttpResponseMessage response = await Http.SendAsync(request);
                return new HttpResult { Code = (int)response.StatusCode };
            }
            catch (Exception)
            {
                return new HttpResult { Code = -1 };
            }
        }

        private static string Escape(string path) =>
            string.Join("/", (path ?? string.Empty).Split('/').Select(Uri.EscapeDataString));

        private static string ContentTypeOf(string file) => Path.GetExtension(file).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".gif" => "image/gif",
            ".bmp" => "image/bmp",
            ".webp" => "image/webp",
            _ => "application/octet-stream",
        };
    }
}

namespace Qiniu.Http
{
    public class HttpResult
    {
        /// <summary>The HTTP status of the answer, or -1 when no request was answered.</summary>
        public int Code { get; internal set; }
    }
}

namespace Qiniu.Util
{
    /// <summary>
    /// The upload-token format of this stand-in (see the top of this file). The app calls nothing
    /// here; whoever hands out tokens (the cloud stand-in, tests) can make one with Create.
    /// </summary>
    public static class UploadToken
    {
        public static string Create(string scope, string upHost)
        {
            string json = JsonSerializer.Serialize(new Dictionary<string, string> { ["scope"] = scope, ["upHost"] = upHost });
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        internal static bool TryRead(string token, out string bucket, out string upHost)
        {
            bucket = upHost = null;
            if (string.IsNullOrWhiteSpace(token))
            {
                return false;
            }
            string b64 = token.Trim()[(token.Trim().LastIndexOf(':') + 1)..].Replace('-', '+').Replace('_', '/');
            b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
            try
            {
                using JsonDocument policy = JsonDocument.Parse(Convert.FromBase64String(b64));
                if (policy.RootElement.ValueKind != JsonValueKind.Object
                    || !policy.RootElement.TryGetProperty("scope", out JsonElement scope) || scope.ValueKind != JsonValueKind.String
                    || !policy.RootElement.TryGetProperty("upHost", out JsonElement host) || host.ValueKind != JsonValueKind.String)
                {
                    return false;
                }
                string s = scope.GetString();
                int colon = s.IndexOf(':');
                bucket = colon < 0 ? s : s[..colon];
                upHost = host.GetString();
                return bucket.Length > 0 && upHost.Length > 0;
            }
            catch (Exception e) when (e is FormatException or JsonException)
            {
                return false;
            }
        }
    }
}
