/*
 * Turns any object into JSON with Newtonsoft and writes it as the response body; the Web API
 * modules use it as their serializer.
 */
using EmbedIO;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Threading.Tasks;

namespace WinApp.WebService
{
    public static class ResponseSerializer
    {
        public static async Task Json(IHttpContext context, object data)
        {
            context.Response.ContentType = "application/json";
            // UTF8Encoding(false) writes no byte-order mark, so the body starts directly with JSON
            // text.
            using var text = context.OpenResponseText(new UTF8Encoding(false), false, true);
                        await text.WriteAsync(JsonConvert.SerializeObject(data)).ConfigureAwait(false);
        }
    }
}
