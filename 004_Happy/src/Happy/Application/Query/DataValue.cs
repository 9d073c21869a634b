using System;

namespace Happy.Application.Query
{
    public sealed class DataValue
    {
        public DataType DataType { get; set; }

        public Object Value { get; set; }

        internal object ToConvertedValue()
        {
            return Convert.ChangeType(this.Value, this.DataType.ToPrimitiveType());
        }
    }
}
