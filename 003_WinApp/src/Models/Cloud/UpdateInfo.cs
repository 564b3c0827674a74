/*
 * Newtonsoft.Json targets for an update response. The envelope holds a code, a message and data.
 * The data holds an update type, a list of downloadable resources and a description, and each
 * resource gives a URL, app type, version, size and MD5. JSON keys come from JsonProperty, not
 * from the property names.
 */
using Newtonsoft.Json;
using WinApp.Common;

namespace WinApp.Models.Cloud
{
    public class UpdateInfo
    {
        [JsonProperty(PropertyName = "code")]
        public int Code {  get; set; }

        [JsonProperty(PropertyName = "msg")]
        public string Msg { get; set; }

        [JsonProperty(PropertyName = "data")]
        public Data Data { get; set; }
    }

    public class Data
    {
        [JsonProperty(PropertyName = "updateType")]
        public UpdateType UpdateType { get; set; }

        [JsonProperty(PropertyName = "resources")]
        public List<UpdateItem> Resources { get; set; }
        /// <summary>
        /// The key is read exactly as spelled here, which differs from the property name.
        /// </summary>
        [JsonProperty(PropertyName = "updateContenet")]
        public string UpdateContent { get; set; }
    }


    public class UpdateItem
    {
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "appType")]
        public int AppType { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
        [JsonProperty(PropertyName = "fileSize")]
        public long FileSize { get; set; }
        [JsonProperty(PropertyName = "fileMd5")]
        public string FileMd5 { get; set; }
    }
}
