/*
 * Holds one lock record: the entity and key it covers, its owner and its expiry policy. Instances
 * come only from Create, and entity plus key form a string identifier used as the lookup key.
 */
namespace Happy.PessimisticLock.Internal
{
    internal class LockItem
    {
        private LockItem()
        {
        }

        public string Entity { get; private set; }
        public string Key { get; private set; }
        public string Owner { get; private set; }
        public IExpirationPolicy ExpirationPolicy { get; private set; }

        public string Identifier
        {
            // Recomputed on each read from Entity and Key.
            get { return CreateIdentifier(Entity, Key); }
        }

        public static LockItem Create(string entity, string key, string owner, IExpirationPolicy expirationPolicy)
        {
            return new LockItem {Entity = entity, Key = key, Owner = owner, ExpirationPolicy = expirationPolicy};
        }

        public static string CreateIdentifier(string entity, string key)
        {
            // Example: entity "Order" with key "42" gives "Order-42".
            return entity + "-" + key;
        }
    }
}
