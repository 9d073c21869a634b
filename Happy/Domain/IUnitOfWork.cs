/*
 * Disposable unit of work offering Flush and Clear over its tracked state.
 */
using System;

namespace Happy.Domain
{
    public interface IUnitOfWork : IDisposable
    {
        void Flush();
        void Clear();
    }
}
