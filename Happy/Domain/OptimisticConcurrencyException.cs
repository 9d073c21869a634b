/*
 * Exception for an optimistic concurrency conflict, when an aggregate has been changed by someone
 * else; both constructors use the same fixed message, and the second keeps the underlying error as
 * the inner exception.
 */
using System;

namespace Happy.Domain
{
    /// <summary>
    /// 乐观并发冲突：聚合已被他人修改
    /// </summary>
    public sealed class OptimisticConcurrencyException : ApplicationException
    {
        public OptimisticConcurrencyException()
            : base("The aggregate has been changed by another user.")
        {
        }

        public OptimisticConcurrencyException(Exception innerException)
            : base("The aggregate has been changed by another user.", innerException)
        {
        }
    }
}
