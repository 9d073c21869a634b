/*
 * Value types a query can name: integer and floating sizes, decimal, bool, string, Guid, date and
 * date-time.
 */
using System;

namespace Happy.Application.Query
{
    public enum DataType
    {
        Byte,
        Short,
        Int,
        Long,

        Float,
        Double,
        Decimal,

        Bool,
        String,

        Guid,

        Date,
        DateTime,
    }
}
