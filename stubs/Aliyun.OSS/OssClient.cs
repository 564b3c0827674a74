// Stand-in for the Aliyun OSS object-storage SDK, with only what SkuIconSync calls:
//   new OssClient(endpoint, new DefaultCredentialsProvider(new DefaultCredentials(id, key, token)),
//                 new ClientConfiguration()); SetRegion(region); PutObject(bucket, key, filePath).HttpStatusCode
// It stores objects for real, over plain HTTP, path-style against the endpoint the app configures:
//   PUT {endpoint}/{bucket}/{key}   body = the file's bytes, Content-Type from the file extension
//   (image/png, image/jpeg, image/gif, image/bmp, image/webp, else application/octet-stream),
//   header x-oss-security-token: {token} when the token is not empty.
// An endpoint without a scheme gets "http://"; each '/'-separated part of the bucket and key is
// percent-encoded (Uri.EscapeDataString). Nothing is signed: no Authorization header is sent and
// the access key never leaves the process. The region is accepted and not used.
// Whatever status the server answers is returned in PutObjectResult.HttpStatusCode (200 = stored);
// a missing file or a failed connection throws, as the caller's try/catch expects.
using System.Net;
using System.Net.Http.Headers;
using Aliyun.OSS.Common;
using Aliyun.OSS.Common.Authentication;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly string _endpoint;
        private readonly DefaultCredentials _credentials;

        public OssClient(string endpoint, DefaultCredentialsProvider credentialsProvider, ClientConfiguration configuration)
        {
            if (string.IsNullOrWhiteSpace(endpoint))
            {
                throw new ArgumentException("endpoint is empty", nameof(endpoint));
            }
            endpoint = endpoint.Trim().TrimEnd('/');
            _endpoint = endpoint.Contains("://") ? endpoint : "http://" + endpoint;
            _credentials = credentialsProvider?.Credentials;
        }

        public void SetRegion(string region)
        {
        }

        public PutObjectResult PutObject(string bucketName, string key, string fileToUpload)
        {
            byte[] body = File.ReadAllBytes(fileToUpload);
            using var request = new HttpRequestMessage(HttpMethod.Put, $"{_endpoint}/{Escape(bucketName)}/{Escape(key)}");
            request.Content = new ByteArrayContent(body);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue(ContentTypeOf(fileToUpload));
            if (!string.IsNullOrEmpty(_credentials?.SecurityToken))
            {
                request.Headers.TryAddWithoutValidation("x-oss-security-token", _credentials.SecurityToken);
            }
            using HttpResponseMessage response = Http.Send(request);
            return new PutObjectResult { HttpStatusCode = response.StatusCode };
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

    public class PutObjectResult
    {
        public HttpStatusCode HttpStatusCode { get; internal set; }
    }
}

namespace Aliyun.OSS.Common
{
    /// <summary>Client settings; the app only constructs the default one, which changes nothing.</summary>
    public class ClientConfiguration
    {
    }
}

namespace Aliyun.OSS.Common.Authentication
{
    public class DefaultCredentials
    {
        public DefaultCredentials(string accessKeyId, string accessKeySecret, string securityToken)
        {
            SecurityToken = securityToken;
        }

        // The key id and secret would only feed a signature, which this stand-in does not make.
        internal string SecurityToken { get; }
    }

    public class DefaultCredentialsProvider
    {
        public DefaultCredentialsProvider(DefaultCredentials credentials) => Credentials = credentials;

        internal DefaultCredentials Credentials { get; }
    }
}
