/*
 * Maps the query layer's DataType values to the CLR types used when incoming search values are
 * converted.
 */
using System;
using System.Collections.Generic;

namespace Happy.Application.Query
{
    public static class DataTypeExtentions
    {
        internal static Type ToPrimitiveType(this DataType that)
        {
            // Uses the indexer, so a DataType missing from the table throws KeyNotFoundException
            // instead of returning null.
            return _DataTypeToTypeMap[that];
        }

        /// <summary>
        /// Date and DateTime both map to DateTime, so the two convert identically. DataValue
        /// handles Guid separately because Convert.ChangeType cannot target Guid, which does not
        /// implement IConvertible.
        /// </summary>
        private static readonly Dictionary<DataType, Type> _DataTypeToTypeMap =
                                 new Dictionary<DataType, Type>
                                     {
                                         {DataType.Byte, typeof(Byte)},
                                         {DataType.Short, typeof(Int16)},
                                         {DataType.Int, typeof(Int32)},
                                         {DataType.Long, typeof(Int64)},
                                         {DataType.Float, typeof(Single)},
                                         {DataType.Double, typeof(Double)},
                                         {DataType.Decimal, typeof(Decimal)},
                                         {DataType.Bool, typeof(Boolean)},
                                         {DataType.String, typeof(String)},
                                         {DataType.Guid, typeof(Guid)},
                                         {DataType.Date, typeof(DateTime)},
                                         {DataType.DateTime, typeof(DateTime)}
                                     };
    }

}
