// ReSharper disable InconsistentNaming

using System;

namespace Happy.PessimisticLock
{
    public interface ILockManager
    {
        /// <summary>
        /// A lock is addressed by entity and key together and tagged with the owner who may later
        /// release it.
        /// </summary>
        Boolean AcquireLock(String entity, String key, String owner, IExpirationPolicy expirationPolicy);
        void ReleaseLock(String entity, String key, String owner);
        void ReleaseLocks(String owner);
        void ReleaseExpiredLocks();
    }
}
