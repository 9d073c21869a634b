/*
 * Keeps pessimistic locks in a dictionary keyed by entity-key identifier; the field is static, so
 * every MemoryLockManager instance in the process shares it. Each public method validates its
 * arguments, then locks that dictionary before reading or changing it. The private helpers assume
 * that lock is already held. An entry whose policy has expired counts as unlocked but stays in the
 * dictionary until a new acquisition overwrites it or ReleaseExpiredLocks removes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Happy.ExtentionMethods;
using Happy.PessimisticLock.Internal;
using Happy.PessimisticLock.Resource;

namespace Happy.PessimisticLock
{
    [SuppressMessage("ReSharper", "LocalizableElement")]
    public sealed class MemoryLockManager : ILockManager
    {
        /// <summary>
        /// Shared by all instances and also used as the monitor object for every synchronized block
        /// below.
        /// </summary>
        private static readonly Dictionary<string, LockItem> _items = new Dictionary<string, LockItem>();

        public Boolean AcquireLock(String entity, String key, String owner, IExpirationPolicy expirationPolicy)
        {
            entity.MustNotNullAndNotWhiteSpace("entity");
            key.MustNotNullAndNotWhiteSpace("key");
            owner.MustNotNullAndNotWhiteSpace("owner");
            expirationPolicy.MustNotNull("expirationPolicy");

            // Built before taking the lock and stored only if the identifier is free.
            var item = LockItem.Create(entity, key, owner, expirationPolicy);

            lock (_items)
            {
                // An expired entry counts as free, so a new owner takes it over here.
                if (IsLocked(item.Identifier) == false)
                {
                    LockIt(item);
                    return true;
                }

                // Re-acquiring by the current owner returns true but keeps the stored item, so the
                // expiration policy passed in this call is not used.
                return IsLockedBy(item.Identifier, item.Owner);
            }
        }

        public void ReleaseLock(String entity, String key, String owner)
        {
            entity.MustNotNullAndNotWhiteSpace("entity");
            key.MustNotNullAndNotWhiteSpace("key");
            owner.MustNotNullAndNotWhiteSpace("owner");

            String identifier = LockItem.CreateIdentifier(entity, key);

            lock (_items)
            {
                // Also throws when the caller owned the lock but it has expired, because
                // IsLockedBy treats expired entries as unlocked.
                if (IsLockedBy(identifier, owner) == false)
                {
                    throw new InvalidOperationException(String.Format(Messages.Error_CanNotReleaseLock, owner));
                }

                ReleaseLock(identifier);
            }
        }

        public void ReleaseLocks(String owner)
        {
            owner.MustNotNullAndNotWhiteSpace("owner");
            lock (_items)
            {
                // Iterates over a copy because removing entries while enumerating the dictionary
                // itself would throw.
                foreach (var item in new List<KeyValuePair<String, LockItem>>(_items))
                {
                    if (item.Value.Owner == owner)
                    {
                        ReleaseLock(item.Value.Identifier);
                    }
                }
            }
        }

        public void ReleaseExpiredLocks()
        {
            lock (_items)
            {
                foreach (var item in new List<KeyValuePair<String, LockItem>>(_items))
                {
                    // Removes expired entries whatever their owner.
                    if (item.Value.ExpirationPolicy.IsExpired())
                    {
                        ReleaseLock(item.Value.Identifier);
                    }
                }
            }
        }


        private static Boolean IsLocked(String identifier)
        {
            // Both conditions are needed: the key must be present and its policy must not report
            // expiry.
            return _items.ContainsKey(identifier) && _items[identifier].ExpirationPolicy.IsExpired() == false;
        }

        private static Boolean IsLockedBy(String identifier, String owner)
        {
            if (IsLocked(identifier) == false) return false;
            return _items[identifier].Owner == owner;
        }

        private static void LockIt(LockItem item)
        {
            // The indexer replaces any existing entry, such as an expired one, under the same
            // identifier.
            _items[item.Identifier] = item;
        }

        private static void ReleaseLock(String identifier)
        {
            // Dictionary.Remove returns false rather than throwing when the identifier is absent.
            _items.Remove(identifier);
        }
    }
}
