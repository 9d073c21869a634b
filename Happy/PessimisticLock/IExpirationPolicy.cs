/*
 * Declares the single check a lock manager uses to decide whether a held lock has lapsed.
 */
using System;

namespace Happy.PessimisticLock
{
    public interface IExpirationPolicy
    {
        Boolean IsExpired();
    }
}
