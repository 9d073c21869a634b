/*
 * Holds a raw client value with its declared DataType and converts it to the matching CLR type.
 */
using System;

namespace Happy.Application.Query
{
    public sealed class DataValue
    {
        public DataType DataType { get; set; }

        public Object Value { get; set; }

        internal object ToConvertedValue()
        {
            // Guid is parsed from the value's string form rather than through Convert.ChangeType.
            if (this.DataType == DataType.Guid)
                return new Guid(this.Value.ToString());
            return Convert.ChangeType(this.Value, this.DataType.ToPrimitiveType());
        }
    }
}
