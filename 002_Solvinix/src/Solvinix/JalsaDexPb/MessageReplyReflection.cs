#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Solvinix.JalsaDexPb {

  /// <summary>Holder for reflection information generated from message_reply.proto</summary>
  public static class MessageReplyReflection {

    #region Descriptor
    /// <summary>File descriptor for message_reply.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property triggers the static constructor on first use of the class, so
      // descriptor is never seen unassigned. If that constructor threw, every later read rethrows
      // TypeInitializationException instead of returning null. The returned FileDescriptor's
      // MessageTypes line up by index with the 41 top-level entries registered below. Its
      // EnumTypes line up with the one-element enum array holding StatusCode.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, inside the static constructor, and never reassigned afterwards. The
    /// runtime finishes type initialization before any thread can use the class, so concurrent
    /// reads through Descriptor need no locking.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, at the first access to any static member of this class, and the order of its
    /// steps matters. The bytes are decoded first, then the dependency is resolved. Reading
    /// MessageCommonReflection.Descriptor inside the argument list forces that class's own static
    /// constructor to finish first, so the imported schema always exists before this one is built.
    /// Any exception thrown here, whether from malformed Base64 or from a mismatch between the
    /// schema and the type info, surfaces as TypeInitializationException. After that, this class
    /// stays unusable for the rest of the process.
    /// </summary>
    static MessageReplyReflection() {
      // The chunks are joined with string.Concat into one continuous Base64 stream before
      // decoding. The chunk boundaries exist only to keep lines short and carry no meaning of
      // their own. Convert.FromBase64String throws FormatException on any invalid character or bad
      // padding, so a hand edit to a single chunk breaks type initialization. The decoded bytes
      // must describe exactly the messages, fields, oneofs and enum that the type info below
      // lists, in the same order.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNtZXNzYWdlX3JlcGx5LnByb3RvEg1zYW5xaW5nbmlhb3BiGhRtZXNzYWdl",
            "X2NvbW1vbi5wcm90byKzAQoPR2V0VmVyc2lvblJlcGx5EicKBGNvZGUYASAB",
            "KA4yGS5zYW5xaW5nbmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJEjEK",
            "BGRhdGEYAyABKAsyIy5zYW5xaW5nbmlhb3BiLkdldFZlcnNpb25SZXBseS5E",
            "YXRhGjcKBERhdGESLwoLdmVyc2lvbkxpc3QYASADKAsyGi5zYW5xaW5nbmlh",
            "b3BiLlZlcnNpb25JbmZvIpUCChVHZXRMYXRlc3RWZXJzaW9uUmVwbHkSJwoE",
            "Y29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29kZRILCgNtc2cY",
            "AiABKAkSNwoEZGF0YRgDIAEoCzIpLnNhbnFpbmduaWFvcGIuR2V0TGF0ZXN0",
            "VmVyc2lvblJlcGx5LkRhdGEajAEKBERhdGESNAoKdXBkYXRlVHlwZRgBIAEo",
            "DjIgLnNhbnFpbmduaWFvcGIuVmVyc2lvblVwZGF0ZVR5cGUSFQoNdXBkYXRl",
            "Q29udGVudBgCIAEoCRI3Cgt2ZXJzaW9uTGlzdBgDIAMoCzIiLnNhbnFpbmdu",
            "aWFvcGIuVmVyc2lvbkRvd25sb2FkSW5mbyKAAwoWQWR2YW5jZWRDb25maWdH",
            "ZXRSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXND",
            "b2RlEgsKA21zZxgCIAEoCRI4CgRkYXRhGAMgASgLMiouc2FucWluZ25pYW9w",
            "Yi5BZHZhbmNlZENvbmZpZ0dldFJlcGx5LkRhdGEa9QEKBERhdGESLQoDa2V5",
            "GAEgASgOMiAuc2FucWluZ25pYW9wYi5BZHZhbmNlZENvbmZpZ0tleRITCglk",
            "b3VibGVWYWwYAiABKAFIABISCghmbG9hdFZhbBgDIAEoAkgAEhIKCGludDMy",
            "VmFsGAQgASgFSAASEgoIaW50NjRWYWwYBSABKANIABITCgl1aW50MzJWYWwY",
            "BiABKA1IABITCgl1aW50NjRWYWwYByABKARIABIRCgdib29sVmFsGAggASgI",
            "SAASEwoJc3RyaW5nVmFsGAkgASgJSAASEgoIYnl0ZXNWYWwYCiABKAxIAEIH",
            "CgV2YWx1ZSJOChZBZHZhbmNlZENvbmZpZ1NldFJlcGx5EicKBGNvZGUYASAB",
            "KA4yGS5zYW5xaW5nbmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJIvoB",
            "Cg9DYW1lcmFFbnVtUmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFv",
            "cGIuU3RhdHVzQ29kZRILCgNtc2cYAiABKAkSMQoEZGF0YRgDIAEoCzIjLnNh",
            "bnFpbmduaWFvcGIuQ2FtZXJhRW51bVJlcGx5LkRhdGEafgoERGF0YRItCgpj",
            "YW1lcmFMaXN0GAEgAygLMhkuc2FucWluZ25pYW9wYi5DYW1lcmFJbmZvEgoK",
            "AmlkGAIgASgJEjsKDnJlc29sdXRpb25JbmZvGAMgASgLMiMuc2FucWluZ25p",
            "YW9wYi5DYW1lcmFSZXNvbHV0aW9uSW5mbyJJChFDYW1lcmFDaGFuZ2VSZXBs",
            "eRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsK",
            "A21zZxgCIAEoCSLAAQoQQ2FtZXJhRnJhbWVSZXBseRInCgRjb2RlGAEgASgO",
            "Mhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCRIyCgRk",
            "YXRhGAMgASgLMiQuc2FucWluZ25pYW9wYi5DYW1lcmFGcmFtZVJlcGx5LkRh",
            "dGEaQgoERGF0YRIRCglpbWFnZURhdGEYASABKAwSEgoKaW1hZ2VXaWR0aBgC",
            "IAEoDRITCgtpbWFnZUhlaWdodBgDIAEoDSL0AQoZQ2FtZXJhRGV0ZWN0UmFu",
            "Z2VHZXRSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0",
            "dXNDb2RlEgsKA21zZxgCIAEoCRI7CgRkYXRhGAMgASgLMi0uc2FucWluZ25p",
            "YW9wYi5DYW1lcmFEZXRlY3RSYW5nZUdldFJlcGx5LkRhdGEaZAoERGF0YRIT",
            "CgtyZW5kZXJXaWR0aBgBIAEoDRIUCgxyZW5kZXJIZWlnaHQYAiABKA0SMQoH",
            "ZG90TGlzdBgDIAMoCzIgLnNhbnFpbmduaWFvcGIuUGxhbmVQb3NpdGlvbklu",
            "Zm8iUQoZQ2FtZXJhRGV0ZWN0UmFuZ2VTZXRSZXBseRInCgRjb2RlGAEgASgO",
            "Mhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCSK3AQoS",
            "RGV2aWNlR2V0SW5mb1JlcGx5EicKBGNvZGUYASABKA4yGS5zYW5xaW5nbmlh",
            "b3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJEjQKBGRhdGEYAyABKAsyJi5z",
            "YW5xaW5nbmlhb3BiLkRldmljZUdldEluZm9SZXBseS5EYXRhGjUKBERhdGES",
            "LQoKZGV2aWNlSW5mbxgBIAEoCzIZLnNhbnFpbmduaWFvcGIuRGV2aWNlSW5m",
            "byJMChREZXZpY2VGcmVlVHJpYWxSZXBseRInCgRjb2RlGAEgASgOMhkuc2Fu",
            "cWluZ25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCSK5AQoTRGV2aWNl",
            "QWN0aXZhdGVSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5T",
            "dGF0dXNDb2RlEgsKA21zZxgCIAEoCRI1CgRkYXRhGAMgASgLMicuc2FucWlu",
            "Z25pYW9wYi5EZXZpY2VBY3RpdmF0ZVJlcGx5LkRhdGEaNQoERGF0YRItCgpk",
            "ZXZpY2VJbmZvGAEgASgLMhkuc2FucWluZ25pYW9wYi5EZXZpY2VJbmZvIk0K",
            "FURldmljZVNob3BDaGFuZ2VSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWlu",
            "Z25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCSJJChFBaVB1c2hXZWln",
            "aHRSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXND",
            "b2RlEgsKA21zZxgCIAEoCSKoAQobQWlJbWFnZURldGVjdElnbm9yZVNldFJl",
            "cGx5EicKBGNvZGUYASABKA4yGS5zYW5xaW5nbmlhb3BiLlN0YXR1c0NvZGUS",
            "CwoDbXNnGAIgASgJEj0KBGRhdGEYAyABKAsyLy5zYW5xaW5nbmlhb3BiLkFp",
            "SW1hZ2VEZXRlY3RJZ25vcmVTZXRSZXBseS5EYXRhGhQKBERhdGESDAoEcGF0",
            "aBgBIAEoCSLYAQoTQWlMaXN0ZW5SZXN1bHRSZXBseRInCgRjb2RlGAEgASgO",
            "Mhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCRI1CgRk",
            "YXRhGAMgASgLMicuc2FucWluZ25pYW9wYi5BaUxpc3RlblJlc3VsdFJlcGx5",
            "LkRhdGEaVAoERGF0YRIKCgJpZBgBIAEoAxInCgdza3VMaXN0GAIgAygLMhYu",
            "c2FucWluZ25pYW9wYi5Ta3VJbmZvEhcKD3RyYW5zcGFyZW50RGF0YRgDIAEo",
            "CSJVCh1BaVJlZ2lzdGVyUmVzdWx0Q2FsbGJhY2tSZXBseRInCgRjb2RlGAEg",
            "ASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCSJH",
            "Cg9BaUxlYXJuaW5nUmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFv",
            "cGIuU3RhdHVzQ29kZRILCgNtc2cYAiABKAkivAEKE0FpRmFzdExlYXJuaW5n",
            "UmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29k",
            "ZRILCgNtc2cYAiABKAkSNQoEZGF0YRgDIAEoCzInLnNhbnFpbmduaWFvcGIu",
            "QWlGYXN0TGVhcm5pbmdSZXBseS5EYXRhGjgKBERhdGESMAoHZmVhdEltZxgB",
            "IAEoCzIfLnNhbnFpbmduaWFvcGIuU2t1RmVhdEltYWdlSW5mbyLGAQoWU2t1",
            "RmVhdFF1ZXJ5SW1hZ2VSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25p",
            "YW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCRI4CgRkYXRhGAMgASgLMiou",
            "c2FucWluZ25pYW9wYi5Ta3VGZWF0UXVlcnlJbWFnZVJlcGx5LkRhdGEaPAoE",
            "RGF0YRI0CgtmZWF0SW1nTGlzdBgBIAMoCzIfLnNhbnFpbmduaWFvcGIuU2t1",
            "RmVhdEltYWdlSW5mbyK9AQoRU2t1RmVhdFF1ZXJ5UmVwbHkSJwoEY29kZRgB",
            "IAEoDjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29kZRILCgNtc2cYAiABKAkS",
            "MwoEZGF0YRgDIAEoCzIlLnNhbnFpbmduaWFvcGIuU2t1RmVhdFF1ZXJ5UmVw",
            "bHkuRGF0YRo9CgREYXRhEjUKC2ZlYXROdW1MaXN0GAEgAygLMiAuc2FucWlu",
            "Z25pYW9wYi5Ta3VGZWF0TnVtYmVySW5mbyJKChJTa3VGZWF0UmVtb3ZlUmVw",
            "bHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29kZRIL",
            "CgNtc2cYAiABKAkiSQoRU2t1RmVhdENsZWFyUmVwbHkSJwoEY29kZRgBIAEo",
            "DjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29kZRILCgNtc2cYAiABKAkiogEK",
            "FExlYXJuRGF0YUltcG9ydFJlcGx5EicKBGNvZGUYASABKA4yGS5zYW5xaW5n",
            "bmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJEjYKBGRhdGEYAyABKAsy",
            "KC5zYW5xaW5nbmlhb3BiLkxlYXJuRGF0YUltcG9ydFJlcGx5LkRhdGEaHAoE",
            "RGF0YRIUCgxzdWNjZXNzQ291bnQYASABKAMixwEKFExlYXJuRGF0YUV4cG9y",
            "dFJlcGx5EicKBGNvZGUYASABKA4yGS5zYW5xaW5nbmlhb3BiLlN0YXR1c0Nv",
            "ZGUSCwoDbXNnGAIgASgJEjYKBGRhdGEYAyABKAsyKC5zYW5xaW5nbmlhb3Bi",
            "LkxlYXJuRGF0YUV4cG9ydFJlcGx5LkRhdGEaQQoERGF0YRIUCgxzdWNjZXNz",
            "Q291bnQYASABKAMSFQoNbm9kZVRpbWVzdGFtcBgCIAEoAxIMCgRkYXRhGAMg",
            "ASgMIkwKFExlYXJuRGF0YVVwbG9hZFJlcGx5EicKBGNvZGUYASABKA4yGS5z",
            "YW5xaW5nbmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJIksKE0xlYXJu",
            "RGF0YUNsZWFyUmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIu",
            "U3RhdHVzQ29kZRILCgNtc2cYAiABKAki5gEKEkFsZ29Nb2RlbEVudW1SZXBs",
            "eRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsK",
            "A21zZxgCIAEoCRI0CgRkYXRhGAMgASgLMiYuc2FucWluZ25pYW9wYi5BbGdv",
            "TW9kZWxFbnVtUmVwbHkuRGF0YRpkCgREYXRhEi8KCW1vZGVsTGlzdBgBIAMo",
            "CzIcLnNhbnFpbmduaWFvcGIuQWxnb01vZGVsSW5mbxIrCgVtb2RlbBgCIAEo",
            "CzIcLnNhbnFpbmduaWFvcGIuQWxnb01vZGVsSW5mbyJMChRBbGdvTW9kZWxD",
            "aGFuZ2VSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0",
            "dXNDb2RlEgsKA21zZxgCIAEoCSJKChJTa3VEYXRhSW1wb3J0UmVwbHkSJwoE",
            "Y29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29kZRILCgNtc2cY",
            "AiABKAkiSgoSU2t1RGF0YURlbGV0ZVJlcGx5EicKBGNvZGUYASABKA4yGS5z",
            "YW5xaW5nbmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJItoBChVTa3VE",
            "YXRhSWNvbk1hdGNoUmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFv",
            "cGIuU3RhdHVzQ29kZRILCgNtc2cYAiABKAkSNwoEZGF0YRgDIAEoCzIpLnNh",
            "bnFpbmduaWFvcGIuU2t1RGF0YUljb25NYXRjaFJlcGx5LkRhdGEaUgoERGF0",
            "YRIZChFkb3dubG9hZFVybFByZWZpeBgBIAEoCRIvCgtza3VJY29uTGlzdBgC",
            "IAMoCzIaLnNhbnFpbmduaWFvcGIuU2t1SWNvbkluZm8inAQKGEF1dG9TeW5j",
            "R2V0U2VsZkluZm9SZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9w",
            "Yi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCRI6CgRkYXRhGAMgASgLMiwuc2Fu",
            "cWluZ25pYW9wYi5BdXRvU3luY0dldFNlbGZJbmZvUmVwbHkuRGF0YRqNAwoE",
            "RGF0YRIQCghkZXZpY2VTThgBIAEoCRIQCghob3N0TmFtZRgCIAEoCRItCgpz",
            "eXN0ZW1UeXBlGAMgASgOMhkuc2FucWluZ25pYW9wYi5TeXN0ZW1UeXBlEhUK",
            "DWFsZ29Nb2RlbENvZGUYBCABKA0SDwoHZ3JvdXBJRBgFIAEoCRIRCglncm91",
            "cE5hbWUYBiABKAkSOQoMZGF0YVN5bmNSdWxlGAcgASgOMiMuc2FucWluZ25p",
            "YW9wYi5BdXRvU3luY0RhdGFTeW5jUnVsZRI4CgxkYXRhUHVsbFJ1bGUYCCAB",
            "KA4yIi5zYW5xaW5nbmlhb3BiLkxlYXJuRGF0YUV4cG9ydE1vZGUSOgoOZGF0",
            "YUltcG9ydFJ1bGUYCSABKA4yIi5zYW5xaW5nbmlhb3BiLkxlYXJuRGF0YUlt",
            "cG9ydE1vZGUSFQoNZ3JvdXBVcGRhdGVBdBgKIAEoBBIZChFicm9hZGNhc3RJ",
            "bnRlcnZhbBgLIAEoDRIUCgxwdWxsSW50ZXJ2YWwYDCABKA0iygEKGkF1dG9T",
            "eW5jR2V0R3JvdXBzSW5mb1JlcGx5EicKBGNvZGUYASABKA4yGS5zYW5xaW5n",
            "bmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJEjwKBGRhdGEYAyABKAsy",
            "Li5zYW5xaW5nbmlhb3BiLkF1dG9TeW5jR2V0R3JvdXBzSW5mb1JlcGx5LkRh",
            "dGEaOAoERGF0YRIwCgZncm91cHMYASADKAsyIC5zYW5xaW5nbmlhb3BiLkF1",
            "dG9TeW5jR3JvdXBJbmZvIlEKGUF1dG9TeW5jUmVtb3ZlRGV2aWNlUmVwbHkS",
            "JwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIuU3RhdHVzQ29kZRILCgNt",
            "c2cYAiABKAkiTgoWQXV0b1N5bmNKb2luR3JvdXBSZXBseRInCgRjb2RlGAEg",
            "ASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCSJO",
            "ChZBdXRvU3luY0V4aXRHcm91cFJlcGx5EicKBGNvZGUYASABKA4yGS5zYW5x",
            "aW5nbmlhb3BiLlN0YXR1c0NvZGUSCwoDbXNnGAIgASgJIlQKHEF1dG9TeW5j",
            "U2V0SW50ZXJ2YWxUaW1lUmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmdu",
            "aWFvcGIuU3RhdHVzQ29kZRILCgNtc2cYAiABKAkiVwofQXV0b1N5bmNVcGRh",
            "dGVEYXRhU3luY1J1bGVSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25p",
            "YW9wYi5TdGF0dXNDb2RlEgsKA21zZxgCIAEoCSJQChhBdXRvU3luY0NyZWF0",
            "ZUdyb3VwUmVwbHkSJwoEY29kZRgBIAEoDjIZLnNhbnFpbmduaWFvcGIuU3Rh",
            "dHVzQ29kZRILCgNtc2cYAiABKAkiVAocQXV0b1N5bmNVcGRhdGVHcm91cE5h",
            "bWVSZXBseRInCgRjb2RlGAEgASgOMhkuc2FucWluZ25pYW9wYi5TdGF0dXND",
            "b2RlEgsKA21zZxgCIAEoCSrzAgoKU3RhdHVzQ29kZRINCglFcnJVbmtub3cQ",
            "ABILCgdTdWNjZXNzEAESGgoVRXJyUGNpTmV0Q2FyZERpc2FibGVkEOgHEg4K",
            "CUVyckNhbWVyYRDpBxITCg5FcnJJbWFnZURlY29kZRDqBxITCg5FcnJJbWFn",
            "ZUVuY29kZRDrBxIPCgpFcnJOZXR3b3JrEOwHEhMKDkVyckNsb3VkU2VydmVy",
            "EO0HEhIKDUVycklucHV0UGFyYW0Q7gcSHAoXRXJyRXhwb3J0TGVhcm5EYXRh",
            "RW1wdHkQ7wcSGQoURXJyRGV2aWNlTm90QWN0aXZhdGUQ3AsSHAoXRXJyRGV2",
            "aWNlQWN0aXZhdGVFeHBpcmUQ3QsSGAoTRXJyRGV2aWNlU3lzdGVtVGltZRDf",
            "CxIdChhFcnJEZXZpY2VSZXBlYXRGcmVlVHJpYWwQ4AsSFgoRRXJyRXJMYW5n",
            "U2hlbkFsZ28Q0A8SEQoMRXJyQmFpWmVBbGdvEMQTQkQKGGNvbS5zaXhlbHAu",
            "c2FucWluZ25pYW9wYlABWg8uO3NhbnFpbmduaWFvcGKqAhRTaXhlbHAuU2Fu",
            "UWluZ05pYW9QYmIGcHJvdG8z"));
      // Pairs the decoded schema with CLR types by position. The enum array holds StatusCode, and
      // the extensions argument is null. The 41 message entries follow schema order, each giving
      // the type, its static Parser, property names in field order, oneof names, nested enums,
      // extensions and nested message types. Reordering any of these lists breaks the mapping.
      // AdvancedConfigGetReply.Data alone declares a oneof, Value, grouping DoubleVal through
      // BytesVal, so at most one of those is set while Key stays outside it.
      // LearnDataExportReply.Data names its property Data_ because C# forbids a member sharing its
      // enclosing type's name.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Solvinix.JalsaDexPb.MessageCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Solvinix.JalsaDexPb.StatusCode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.GetVersionReply), global::Solvinix.JalsaDexPb.GetVersionReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.GetVersionReply.Types.Data), global::Solvinix.JalsaDexPb.GetVersionReply.Types.Data.Parser, new[]{ "VersionList" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.GetLatestVersionReply), global::Solvinix.JalsaDexPb.GetLatestVersionReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.GetLatestVersionReply.Types.Data), global::Solvinix.JalsaDexPb.GetLatestVersionReply.Types.Data.Parser, new[]{ "UpdateType", "UpdateContent", "VersionList" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AdvancedConfigGetReply), global::Solvinix.JalsaDexPb.AdvancedConfigGetReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AdvancedConfigGetReply.Types.Data), global::Solvinix.JalsaDexPb.AdvancedConfigGetReply.Types.Data.Parser, new[]{ "Key", "DoubleVal", "FloatVal", "Int32Val", "Int64Val", "Uint32Val", "Uint64Val", "BoolVal", "StringVal", "BytesVal" }, new[]{ "Value" }, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AdvancedConfigSetReply), global::Solvinix.JalsaDexPb.AdvancedConfigSetReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraEnumReply), global::Solvinix.JalsaDexPb.CameraEnumReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraEnumReply.Types.Data), global::Solvinix.JalsaDexPb.CameraEnumReply.Types.Data.Parser, new[]{ "CameraList", "Id", "ResolutionInfo" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraChangeReply), global::Solvinix.JalsaDexPb.CameraChangeReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraFrameReply), global::Solvinix.JalsaDexPb.CameraFrameReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraFrameReply.Types.Data), global::Solvinix.JalsaDexPb.CameraFrameReply.Types.Data.Parser, new[]{ "ImageData", "ImageWidth", "ImageHeight" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraDetectRangeGetReply), global::Solvinix.JalsaDexPb.CameraDetectRangeGetReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraDetectRangeGetReply.Types.Data), global::Solvinix.JalsaDexPb.CameraDetectRangeGetReply.Types.Data.Parser, new[]{ "RenderWidth", "RenderHeight", "DotList" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraDetectRangeSetReply), global::Solvinix.JalsaDexPb.CameraDetectRangeSetReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceGetInfoReply), global::Solvinix.JalsaDexPb.DeviceGetInfoReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceGetInfoReply.Types.Data), global::Solvinix.JalsaDexPb.DeviceGetInfoReply.Types.Data.Parser, new[]{ "DeviceInfo" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceFreeTrialReply), global::Solvinix.JalsaDexPb.DeviceFreeTrialReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceActivateReply), global::Solvinix.JalsaDexPb.DeviceActivateReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceActivateReply.Types.Data), global::Solvinix.JalsaDexPb.DeviceActivateReply.Types.Data.Parser, new[]{ "DeviceInfo" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceShopChangeReply), global::Solvinix.JalsaDexPb.DeviceShopChangeReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiPushWeightReply), global::Solvinix.JalsaDexPb.AiPushWeightReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetReply), global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetReply.Types.Data), global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetReply.Types.Data.Parser, new[]{ "Path" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiListenResultReply), global::Solvinix.JalsaDexPb.AiListenResultReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiListenResultReply.Types.Data), global::Solvinix.JalsaDexPb.AiListenResultReply.Types.Data.Parser, new[]{ "Id", "SkuList", "TransparentData" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiRegisterResultCallbackReply), global::Solvinix.JalsaDexPb.AiRegisterResultCallbackReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiLearningReply), global::Solvinix.JalsaDexPb.AiLearningReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiFastLearningReply), global::Solvinix.JalsaDexPb.AiFastLearningReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiFastLearningReply.Types.Data), global::Solvinix.JalsaDexPb.AiFastLearningReply.Types.Data.Parser, new[]{ "FeatImg" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatQueryImageReply), global::Solvinix.JalsaDexPb.SkuFeatQueryImageReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatQueryImageReply.Types.Data), global::Solvinix.JalsaDexPb.SkuFeatQueryImageReply.Types.Data.Parser, new[]{ "FeatImgList" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatQueryReply), global::Solvinix.JalsaDexPb.SkuFeatQueryReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatQueryReply.Types.Data), global::Solvinix.JalsaDexPb.SkuFeatQueryReply.Types.Data.Parser, new[]{ "FeatNumList" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatRemoveReply), global::Solvinix.JalsaDexPb.SkuFeatRemoveReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatClearReply), global::Solvinix.JalsaDexPb.SkuFeatClearReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataImportReply), global::Solvinix.JalsaDexPb.LearnDataImportReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataImportReply.Types.Data), global::Solvinix.JalsaDexPb.LearnDataImportReply.Types.Data.Parser, new[]{ "SuccessCount" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataExportReply), global::Solvinix.JalsaDexPb.LearnDataExportReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataExportReply.Types.Data), global::Solvinix.JalsaDexPb.LearnDataExportReply.Types.Data.Parser, new[]{ "SuccessCount", "NodeTimestamp", "Data_" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataUploadReply), global::Solvinix.JalsaDexPb.LearnDataUploadReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataClearReply), global::Solvinix.JalsaDexPb.LearnDataClearReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AlgoModelEnumReply), global::Solvinix.JalsaDexPb.AlgoModelEnumReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AlgoModelEnumReply.Types.Data), global::Solvinix.JalsaDexPb.AlgoModelEnumReply.Types.Data.Parser, new[]{ "ModelList", "Model" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AlgoModelChangeReply), global::Solvinix.JalsaDexPb.AlgoModelChangeReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataImportReply), global::Solvinix.JalsaDexPb.SkuDataImportReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataDeleteReply), global::Solvinix.JalsaDexPb.SkuDataDeleteReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataIconMatchReply), global::Solvinix.JalsaDexPb.SkuDataIconMatchReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataIconMatchReply.Types.Data), global::Solvinix.JalsaDexPb.SkuDataIconMatchReply.Types.Data.Parser, new[]{ "DownloadUrlPrefix", "SkuIconList" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoReply), global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoReply.Types.Data), global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoReply.Types.Data.Parser, new[]{ "DeviceSN", "HostName", "SystemType", "AlgoModelCode", "GroupID", "GroupName", "DataSyncRule", "DataPullRule", "DataImportRule", "GroupUpdateAt", "BroadcastInterval", "PullInterval" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoReply), global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoReply.Parser, new[]{ "Code", "Msg", "Data" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoReply.Types.Data), global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoReply.Types.Data.Parser, new[]{ "Groups" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceReply), global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply), global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply), global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply), global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply), global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply), global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply), global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply.Parser, new[]{ "Code", "Msg" }, null, null, null, null)
          }));
    }
    #endregion
    
  }
}

#endregion Designer generated code
