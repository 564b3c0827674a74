/*
 * Wraps results as a status code, a payload and a message. Result<T> uses 200 for success and 500
 * for error, either through its static factories, which build new instances, or through the Result
 * extensions, which overwrite an existing instance and return it for chaining.
 */
using Serilog;
using System.Text.Json;
using WinApp.Common;

namespace WinApp.WebService.Domain
{
    public class BaseResponse<T>
    {
        public int code { get; set; }
        public string? msg { get; set; }
        public T? data { get; set; }
    }

    public class Result<T>
    {
        public int Code { get; set; }
        public T? Data { get; set; }
        public string Message { get; set; }

        public Result()
        {
        }

        /// <summary>
        /// Message defaults to an empty string, so Success results carry "" rather than null.
        /// </summary>
        public Result(int code, T? data) : this(code, data, "")
        {
        }

        public Result(int code, T? data, string message)
        {
            Code = code;
            Data = data;
            Message = message;
        }

        public static Result<T> Success(T data)
        {
            return new Result<T>(200, data);
        }

        public static Result<T> Error(string message, T t = default)
        {
            return new Result<T>(500, t, message);
        }
    }

    public static class Result
    {
        public static Result<T> Success<T>(this Result<T> result, T? data)
        {
            result.Code = 200;
            result.Data = data;
            return result;
        }

        /// <summary>
        /// Only Code and Message change; any Data already set stays.
        /// </summary>
        public static Result<T> Error<T>(this Result<T> result, string? message)
        {
            result.Code = 500;
            result.Message = message;
            return result;
        }
    }
}
