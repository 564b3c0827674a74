#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Solvinix.JalsaDexPb {

  /// <summary>
  /// Static holder with no instances; its only state is the cached descriptor, which the static
  /// constructor fills before any member can be read.
  /// </summary>
  public static class InterfaceReflection {

    #region Descriptor
    /// <summary>
    /// Returns the cached descriptor, so every caller gets the same object, built once by the
    /// static constructor and never rebuilt. Touching this property is what triggers that
    /// construction if nothing else in the class has been used yet.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once, in the static constructor, and read only by the Descriptor property; after
    /// the type initialiser succeeds it is never null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor at most once and before the first access to the class,
    /// with thread safety built in, so the descriptor needs no locks or lazy checks. If anything in
    /// it throws, such as a FormatException from bad Base64 text or an error from the protobuf
    /// runtime, the exception surfaces as a TypeInitializationException and every later use of the
    /// class fails the same way.
    /// </summary>
    static InterfaceReflection() {
      // The chunks are joined in order into one Base64 string and decoded into the bytes of a
      // serialized FileDescriptorProto, the protobuf wire form of a .proto file's definitions.
      // Reordering, dropping or editing any chunk changes those bytes and will most likely make
      // decoding or parsing fail when the class is first used.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9pbnRlcmZhY2UucHJvdG8SDXNhbnFpbmduaWFvcGIaFG1lc3NhZ2VfcGFy",
            "YW1zLnByb3RvGhNtZXNzYWdlX3JlcGx5LnByb3RvMscgCg5TYW5RaW5nTmlh",
            "b0FwaRJPCgpHZXRWZXJzaW9uEh8uc2FucWluZ25pYW9wYi5HZXRWZXJzaW9u",
            "UGFyYW1zGh4uc2FucWluZ25pYW9wYi5HZXRWZXJzaW9uUmVwbHkiABJhChBH",
            "ZXRMYXRlc3RWZXJzaW9uEiUuc2FucWluZ25pYW9wYi5HZXRMYXRlc3RWZXJz",
            "aW9uUGFyYW1zGiQuc2FucWluZ25pYW9wYi5HZXRMYXRlc3RWZXJzaW9uUmVw",
            "bHkiABJkChFBZHZhbmNlZENvbmZpZ0dldBImLnNhbnFpbmduaWFvcGIuQWR2",
            "YW5jZWRDb25maWdHZXRQYXJhbXMaJS5zYW5xaW5nbmlhb3BiLkFkdmFuY2Vk",
            "Q29uZmlnR2V0UmVwbHkiABJkChFBZHZhbmNlZENvbmZpZ1NldBImLnNhbnFp",
            "bmduaWFvcGIuQWR2YW5jZWRDb25maWdTZXRQYXJhbXMaJS5zYW5xaW5nbmlh",
            "b3BiLkFkdmFuY2VkQ29uZmlnU2V0UmVwbHkiABJPCgpDYW1lcmFFbnVtEh8u",
            "c2FucWluZ25pYW9wYi5DYW1lcmFFbnVtUGFyYW1zGh4uc2FucWluZ25pYW9w",
            "Yi5DYW1lcmFFbnVtUmVwbHkiABJVCgxDYW1lcmFDaGFuZ2USIS5zYW5xaW5n",
            "bmlhb3BiLkNhbWVyYUNoYW5nZVBhcmFtcxogLnNhbnFpbmduaWFvcGIuQ2Ft",
            "ZXJhQ2hhbmdlUmVwbHkiABJSCgtDYW1lcmFGcmFtZRIgLnNhbnFpbmduaWFv",
            "cGIuQ2FtZXJhRnJhbWVQYXJhbXMaHy5zYW5xaW5nbmlhb3BiLkNhbWVyYUZy",
            "YW1lUmVwbHkiABJtChRDYW1lcmFEZXRlY3RSYW5nZUdldBIpLnNhbnFpbmdu",
            "aWFvcGIuQ2FtZXJhRGV0ZWN0UmFuZ2VHZXRQYXJhbXMaKC5zYW5xaW5nbmlh",
            "b3BiLkNhbWVyYURldGVjdFJhbmdlR2V0UmVwbHkiABJtChRDYW1lcmFEZXRl",
            "Y3RSYW5nZVNldBIpLnNhbnFpbmduaWFvcGIuQ2FtZXJhRGV0ZWN0UmFuZ2VT",
            "ZXRQYXJhbXMaKC5zYW5xaW5nbmlhb3BiLkNhbWVyYURldGVjdFJhbmdlU2V0",
            "UmVwbHkiABJYCg1EZXZpY2VHZXRJbmZvEiIuc2FucWluZ25pYW9wYi5EZXZp",
            "Y2VHZXRJbmZvUGFyYW1zGiEuc2FucWluZ25pYW9wYi5EZXZpY2VHZXRJbmZv",
            "UmVwbHkiABJeCg9EZXZpY2VGcmVlVHJpYWwSJC5zYW5xaW5nbmlhb3BiLkRl",
            "dmljZUZyZWVUcmlhbFBhcmFtcxojLnNhbnFpbmduaWFvcGIuRGV2aWNlRnJl",
            "ZVRyaWFsUmVwbHkiABJbCg5EZXZpY2VBY3RpdmF0ZRIjLnNhbnFpbmduaWFv",
            "cGIuRGV2aWNlQWN0aXZhdGVQYXJhbXMaIi5zYW5xaW5nbmlhb3BiLkRldmlj",
            "ZUFjdGl2YXRlUmVwbHkiABJhChBEZXZpY2VTaG9wQ2hhbmdlEiUuc2FucWlu",
            "Z25pYW9wYi5EZXZpY2VTaG9wQ2hhbmdlUGFyYW1zGiQuc2FucWluZ25pYW9w",
            "Yi5EZXZpY2VTaG9wQ2hhbmdlUmVwbHkiABJVCgxBaVB1c2hXZWlnaHQSIS5z",
            "YW5xaW5nbmlhb3BiLkFpUHVzaFdlaWdodFBhcmFtcxogLnNhbnFpbmduaWFv",
            "cGIuQWlQdXNoV2VpZ2h0UmVwbHkiABJzChZBaUltYWdlRGV0ZWN0SWdub3Jl",
            "U2V0Eisuc2FucWluZ25pYW9wYi5BaUltYWdlRGV0ZWN0SWdub3JlU2V0UGFy",
            "YW1zGiouc2FucWluZ25pYW9wYi5BaUltYWdlRGV0ZWN0SWdub3JlU2V0UmVw",
            "bHkiABJdCg5BaUxpc3RlblJlc3VsdBIjLnNhbnFpbmduaWFvcGIuQWlMaXN0",
            "ZW5SZXN1bHRQYXJhbXMaIi5zYW5xaW5nbmlhb3BiLkFpTGlzdGVuUmVzdWx0",
            "UmVwbHkiADABEnkKGEFpUmVnaXN0ZXJSZXN1bHRDYWxsYmFjaxItLnNhbnFp",
            "bmduaWFvcGIuQWlSZWdpc3RlclJlc3VsdENhbGxiYWNrUGFyYW1zGiwuc2Fu",
            "cWluZ25pYW9wYi5BaVJlZ2lzdGVyUmVzdWx0Q2FsbGJhY2tSZXBseSIAElsK",
            "EEFpVW5zYWZlTWF0Y2hpbmcSIS5zYW5xaW5nbmlhb3BiLkFpUHVzaFdlaWdo",
            "dFBhcmFtcxoiLnNhbnFpbmduaWFvcGIuQWlMaXN0ZW5SZXN1bHRSZXBseSIA",
            "Ek8KCkFpTGVhcm5pbmcSHy5zYW5xaW5nbmlhb3BiLkFpTGVhcm5pbmdQYXJh",
            "bXMaHi5zYW5xaW5nbmlhb3BiLkFpTGVhcm5pbmdSZXBseSIAElsKDkFpRmFz",
            "dExlYXJuaW5nEiMuc2FucWluZ25pYW9wYi5BaUZhc3RMZWFybmluZ1BhcmFt",
            "cxoiLnNhbnFpbmduaWFvcGIuQWlGYXN0TGVhcm5pbmdSZXBseSIAEmQKEVNr",
            "dUZlYXRRdWVyeUltYWdlEiYuc2FucWluZ25pYW9wYi5Ta3VGZWF0UXVlcnlJ",
            "bWFnZVBhcmFtcxolLnNhbnFpbmduaWFvcGIuU2t1RmVhdFF1ZXJ5SW1hZ2VS",
            "ZXBseSIAElUKDFNrdUZlYXRRdWVyeRIhLnNhbnFpbmduaWFvcGIuU2t1RmVh",
            "dFF1ZXJ5UGFyYW1zGiAuc2FucWluZ25pYW9wYi5Ta3VGZWF0UXVlcnlSZXBs",
            "eSIAElgKDVNrdUZlYXRSZW1vdmUSIi5zYW5xaW5nbmlhb3BiLlNrdUZlYXRS",
            "ZW1vdmVQYXJhbXMaIS5zYW5xaW5nbmlhb3BiLlNrdUZlYXRSZW1vdmVSZXBs",
            "eSIAElUKDFNrdUZlYXRDbGVhchIhLnNhbnFpbmduaWFvcGIuU2t1RmVhdENs",
            "ZWFyUGFyYW1zGiAuc2FucWluZ25pYW9wYi5Ta3VGZWF0Q2xlYXJSZXBseSIA",
            "El4KD0xlYXJuRGF0YUltcG9ydBIkLnNhbnFpbmduaWFvcGIuTGVhcm5EYXRh",
            "SW1wb3J0UGFyYW1zGiMuc2FucWluZ25pYW9wYi5MZWFybkRhdGFJbXBvcnRS",
            "ZXBseSIAEl4KD0xlYXJuRGF0YUV4cG9ydBIkLnNhbnFpbmduaWFvcGIuTGVh",
            "cm5EYXRhRXhwb3J0UGFyYW1zGiMuc2FucWluZ25pYW9wYi5MZWFybkRhdGFF",
            "eHBvcnRSZXBseSIAEl4KD0xlYXJuRGF0YVVwbG9hZBIkLnNhbnFpbmduaWFv",
            "cGIuTGVhcm5EYXRhVXBsb2FkUGFyYW1zGiMuc2FucWluZ25pYW9wYi5MZWFy",
            "bkRhdGFVcGxvYWRSZXBseSIAElsKDkxlYXJuRGF0YUNsZWFyEiMuc2FucWlu",
            "Z25pYW9wYi5MZWFybkRhdGFDbGVhclBhcmFtcxoiLnNhbnFpbmduaWFvcGIu",
            "TGVhcm5EYXRhQ2xlYXJSZXBseSIAElgKDUFsZ29Nb2RlbEVudW0SIi5zYW5x",
            "aW5nbmlhb3BiLkFsZ29Nb2RlbEVudW1QYXJhbXMaIS5zYW5xaW5nbmlhb3Bi",
            "LkFsZ29Nb2RlbEVudW1SZXBseSIAEl4KD0FsZ29Nb2RlbENoYW5nZRIkLnNh",
            "bnFpbmduaWFvcGIuQWxnb01vZGVsQ2hhbmdlUGFyYW1zGiMuc2FucWluZ25p",
            "YW9wYi5BbGdvTW9kZWxDaGFuZ2VSZXBseSIAElgKDVNrdURhdGFJbXBvcnQS",
            "Ii5zYW5xaW5nbmlhb3BiLlNrdURhdGFJbXBvcnRQYXJhbXMaIS5zYW5xaW5n",
            "bmlhb3BiLlNrdURhdGFJbXBvcnRSZXBseSIAElgKDVNrdURhdGFEZWxldGUS",
            "Ii5zYW5xaW5nbmlhb3BiLlNrdURhdGFEZWxldGVQYXJhbXMaIS5zYW5xaW5n",
            "bmlhb3BiLlNrdURhdGFEZWxldGVSZXBseSIAEmEKEFNrdURhdGFJY29uTWF0",
            "Y2gSJS5zYW5xaW5nbmlhb3BiLlNrdURhdGFJY29uTWF0Y2hQYXJhbXMaJC5z",
            "YW5xaW5nbmlhb3BiLlNrdURhdGFJY29uTWF0Y2hSZXBseSIAEmoKE0F1dG9T",
            "eW5jR2V0U2VsZkluZm8SKC5zYW5xaW5nbmlhb3BiLkF1dG9TeW5jR2V0U2Vs",
            "ZkluZm9QYXJhbXMaJy5zYW5xaW5nbmlhb3BiLkF1dG9TeW5jR2V0U2VsZklu",
            "Zm9SZXBseSIAEnAKFUF1dG9TeW5jR2V0R3JvdXBzSW5mbxIqLnNhbnFpbmdu",
            "aWFvcGIuQXV0b1N5bmNHZXRHcm91cHNJbmZvUGFyYW1zGikuc2FucWluZ25p",
            "YW9wYi5BdXRvU3luY0dldEdyb3Vwc0luZm9SZXBseSIAEm0KFEF1dG9TeW5j",
            "UmVtb3ZlRGV2aWNlEikuc2FucWluZ25pYW9wYi5BdXRvU3luY1JlbW92ZURl",
            "dmljZVBhcmFtcxooLnNhbnFpbmduaWFvcGIuQXV0b1N5bmNSZW1vdmVEZXZp",
            "Y2VSZXBseSIAEmQKEUF1dG9TeW5jSm9pbkdyb3VwEiYuc2FucWluZ25pYW9w",
            "Yi5BdXRvU3luY0pvaW5Hcm91cFBhcmFtcxolLnNhbnFpbmduaWFvcGIuQXV0",
            "b1N5bmNKb2luR3JvdXBSZXBseSIAEmQKEUF1dG9TeW5jRXhpdEdyb3VwEiYu",
            "c2FucWluZ25pYW9wYi5BdXRvU3luY0V4aXRHcm91cFBhcmFtcxolLnNhbnFp",
            "bmduaWFvcGIuQXV0b1N5bmNFeGl0R3JvdXBSZXBseSIAEnYKF0F1dG9TeW5j",
            "U2V0SW50ZXJ2YWxUaW1lEiwuc2FucWluZ25pYW9wYi5BdXRvU3luY1NldElu",
            "dGVydmFsVGltZVBhcmFtcxorLnNhbnFpbmduaWFvcGIuQXV0b1N5bmNTZXRJ",
            "bnRlcnZhbFRpbWVSZXBseSIAEn8KGkF1dG9TeW5jVXBkYXRlRGF0YVN5bmNS",
            "dWxlEi8uc2FucWluZ25pYW9wYi5BdXRvU3luY1VwZGF0ZURhdGFTeW5jUnVs",
            "ZVBhcmFtcxouLnNhbnFpbmduaWFvcGIuQXV0b1N5bmNVcGRhdGVEYXRhU3lu",
            "Y1J1bGVSZXBseSIAEmoKE0F1dG9TeW5jQ3JlYXRlR3JvdXASKC5zYW5xaW5n",
            "bmlhb3BiLkF1dG9TeW5jQ3JlYXRlR3JvdXBQYXJhbXMaJy5zYW5xaW5nbmlh",
            "b3BiLkF1dG9TeW5jQ3JlYXRlR3JvdXBSZXBseSIAEnYKF0F1dG9TeW5jVXBk",
            "YXRlR3JvdXBOYW1lEiwuc2FucWluZ25pYW9wYi5BdXRvU3luY1VwZGF0ZUdy",
            "b3VwTmFtZVBhcmFtcxorLnNhbnFpbmduaWFvcGIuQXV0b1N5bmNVcGRhdGVH",
            "cm91cE5hbWVSZXBseSIAQkQKGGNvbS5zaXhlbHAuc2FucWluZ25pYW9wYlAB",
            "Wg8uO3NhbnFpbmduaWFvcGKqAhRTaXhlbHAuU2FuUWluZ05pYW9QYmIGcHJv",
            "dG8z"));
      // FromGeneratedCode parses the bytes and cross-links every type name they reference against
      // the dependency descriptors passed in. Those dependencies must correspond, in order, to the
      // imports recorded in the serialized data, or building the descriptor fails. Reading
      // MessageParamsReflection.Descriptor and MessageReplyReflection.Descriptor here runs their
      // static constructors first, so both are complete before this file links to them. The
      // GeneratedClrTypeInfo with three nulls binds no CLR enum types, extensions or message
      // classes to this descriptor, so this file adds no message classes of its own and its
      // entries only refer to types declared in the imported files.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Solvinix.JalsaDexPb.MessageParamsReflection.Descriptor, global::Solvinix.JalsaDexPb.MessageReplyReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, null));
    }
    #endregion

  }
}

#endregion Designer generated code
