/*
 * Two immutable records: a batch id paired with a NotifyType, and a timestamp paired with its
 * datetime text.
 */
using WinApp.Common;

namespace WinApp.Models.Http;

public record NotifyResult(long batchId, NotifyType type);
public record SyncTimeResult(long timestamp, string datetime);
