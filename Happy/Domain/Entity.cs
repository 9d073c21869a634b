/*
 * Identity-based base for entities. Two entities are equal when both are Entity<TId> and their ids
 * are equal, and the equality operators follow Equals. The hash code is derived from the id and
 * kept after its first use.
 */
namespace Happy.Domain
{
    public abstract class Entity<TId> : IEntity<TId>
    {
        private int? _requestedHashCode;

        protected Entity()
        {
        }

        protected Entity(TId id)
        {
            Id = id;
        }

        public TId Id { get; protected set; }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Entity<TId>))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            var that = (Entity<TId>)obj;
            // Only ids are compared, so two different subclasses with the same id count as equal,
            // and a null reference Id throws at this call.
            return that.Id.Equals(Id);
        }

        public override int GetHashCode()
        {
            // Computed once and cached, so an entity hashed before its Id is set keeps that
            // earlier hash even after the Id changes.
            if (!_requestedHashCode.HasValue)
                this._requestedHashCode = this.Id.GetHashCode() ^ 31;

            return this._requestedHashCode.Value;
        }

        public static bool operator ==(Entity<TId> left, Entity<TId> right)
        {
            // Two nulls are equal, and a null on the left equals only a null right, so Equals is
            // never called on null.
            return Equals(left, null) ? Equals(right, null) : left.Equals(right);
        }

        public static bool operator !=(Entity<TId> left, Entity<TId> right)
        {
            return !(left == right);
        }
    }
}
