/*
 * Adapts a gRPC response stream to IAsyncEnumerable for use with await foreach, passing the
 * enumeration's cancellation token into each MoveNext call.
 */
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace NORVANOR.SDK.Extensions
{
    /// <summary>
    /// gRPC 流扩展
    /// </summary>
    public static class AsyncStreamReaderExtensions
    {
        /// <summary>
        /// gRPC 异步流
        /// </summary>
        /// <typeparam name="T">gRpc 异步流的类型</typeparam>
        /// <param name="streamReader">流</param>
        /// <param name="cancellationToken">线程安全的取消标志(可选)</param>
        public static async IAsyncEnumerable<T> ReadAllAsync<T>(this IAsyncStreamReader<T> streamReader, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // In an async iterator this check runs when enumeration begins, not when ReadAllAsync
            // is called.
            ArgumentNullException.ThrowIfNull(streamReader, nameof(streamReader));
            while (await streamReader.MoveNext(cancellationToken).ConfigureAwait(false))
            {
                yield return streamReader.Current;
            }
        }
    }
}
