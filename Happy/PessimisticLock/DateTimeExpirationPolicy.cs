/*
 * Expires a lock a fixed span after this policy object is created, comparing local clock time
 * against a start captured at construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Happy.ExtentionMethods;

namespace Happy.PessimisticLock
{
    [Serializable]
    public class DateTimeExpirationPolicy : IExpirationPolicy
    {
        private readonly TimeSpan _expiration;
        /// <summary>
        /// The start is set when the instance is constructed, so the countdown begins then, not
        /// when a lock is acquired.
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
        private readonly DateTime _start = DateTime.Now;

        public DateTimeExpirationPolicy(TimeSpan expiration)
        {
            _expiration = expiration;
        }

        public DateTimeExpirationPolicy(Double minute)
        {
            // The minutes overload checks its value against zero; the TimeSpan overload does no
            // check.
            minute.MustGreaterThan("minute", 0);

            _expiration = TimeSpan.FromMinutes(minute);
        }

        public Boolean IsExpired()
        {
            // Strictly greater: with a 5-minute span, exactly 5 minutes elapsed is not yet
            // expired.
            return DateTime.Now - _start > _expiration;
        }
    }
}
