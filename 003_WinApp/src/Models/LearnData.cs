/*
 * Plain data holder pairing a numeric code and message with raw bytes.
 */
namespace WinApp.Models
{
    public class LearnData
    {
        public int Code { get; set; }
        public byte[] Data { get; set; }
        public string Message { get; set; }
    }
}
