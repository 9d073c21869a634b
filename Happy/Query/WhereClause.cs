namespace Happy.Query
{
    /// <summary>
    /// where条件：带 @0、@1 … 占位符的SQL条件和占位符的值
    /// </summary>
    public sealed class WhereClause
    {
        private WhereClause()
        {
        }

        /// <summary>
        /// SQL条件
        /// </summary>
        public string Clause { get; private set; }

        /// <summary>
        /// 占位符的值
        /// </summary>
        public object[] Arguments { get; private set; }

        /// <summary>
        /// 创建where条件
        /// </summary>
        public static WhereClause Create(string clause, params object[] arguments)
        {
            // Create(clause, null) binds null to the params array itself. That gives an empty
            // array, never null Arguments.
            return new WhereClause { Clause = clause, Arguments = arguments ?? new object[0] };
        }
    }
}
