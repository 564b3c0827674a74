/*
 * Holds a response envelope: a numeric status code, a typed payload and a message that defaults to
 * empty.
 */
namespace NORVANOR.Plugins.Sqlite.Domain {
    public class Result<T> {
        public Result(int code, T data, string message = "") {
            Code = code;
            Data = data;
            Message = message;
        }

        public int Code { get; set; }

        public T Data { get; set; }
        public string Message { get; set; }
    }
}
