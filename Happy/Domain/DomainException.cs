/*
 * Exception for violated domain rules, such as moving a tree node under one of its own
 * descendants.
 */
using System;

namespace Happy.Domain
{
    public sealed class DomainException : ApplicationException
    {
        public DomainException(string message) : base(message) { }
        public DomainException(string message, Exception innerException) : base(message, innerException) { }
    }
}
