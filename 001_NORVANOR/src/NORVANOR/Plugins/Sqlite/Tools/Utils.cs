/*
 * Wraps blocking HTTP calls and a DataTable conversion. Both HTTP helpers build a new client per
 * call, copy any given headers onto it, wait synchronously for the response and return its body,
 * or null when any exception is thrown.
 */
using System.Data;
using System.Net.Http.Headers;


namespace NORVANOR.Plugins.Sqlite.Tools {
    public class Utils {
        public static string? HttpPost(string url, Dictionary<string, string>? headers, string body) {
            try {
                using var httpClient = new HttpClient();
                if (headers != null && headers.Count > 0) {
                    foreach (var header in headers) {
                        httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }

                var content = new StringContent(body);
                // The body is labelled as JSON whatever it holds; Log sends plain tagged text
                // through here.
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                var response = httpClient.PostAsync(url, content).Result;
                // The body is returned whatever the status code, so an error reply looks like a
                // normal one to callers.
                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception) {
                return null;
            }
        }

        public static string? HttpGet(string url, Dictionary<string, string>? headers = null) {
            try {
                using var httpClient = new HttpClient();
                if (headers != null && headers.Count > 0) {
                    foreach (var header in headers) {
                        httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }

                var response = httpClient.GetAsync(url).Result;
                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception) {
                return null;
            }
        }

        public static List<Dictionary<string, object>> DataTableToDictionary(DataTable dt) {
            // Produces one dictionary per row, keyed by column name; database nulls stay as
            // DBNull.Value.
            return dt.AsEnumerable().Select(row => dt.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName, column => row[column])).ToList();
        }
    }
}
