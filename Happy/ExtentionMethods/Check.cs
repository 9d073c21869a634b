/*
 * Argument guards used by the other classes here: each method returns silently when the value is
 * acceptable and otherwise throws an exception whose ParamName is the given name. Because they are
 * extension methods, they can be called as value.MustNotNull("x") as well as statically.
 */
using System;

namespace Happy.ExtentionMethods
{
    /// <summary>
    /// 参数检查，既可静态调用，也可作为扩展方法调用
    /// </summary>
    public static class Check
    {
        /// <summary>
        /// 参数不能为null
        /// </summary>
        public static void MustNotNull(this object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        /// <summary>
        /// 数组不能为null或空
        /// </summary>
        public static void MustNotEmpty<T>(this T[] value, string name)
        {
            // Null gives ArgumentNullException and an empty array gives ArgumentException, so
            // callers can tell the two cases apart.
            MustNotNull(value, name);
            if (value.Length == 0)
                throw new ArgumentException(name + " must not be empty.", name);
        }

        /// <summary>
        /// 字符串不能为null或空白
        /// </summary>
        public static void MustNotNullAndNotWhiteSpace(this string value, string name)
        {
            MustNotNull(value, name);
            // IsNullOrWhiteSpace also rejects "" and strings such as " \t"; null has already been
            // handled above, so it surfaces as ArgumentNullException.
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException(name + " must not be white space.", name);
        }

        /// <summary>
        /// 参数必须大于指定值
        /// </summary>
        public static void MustGreaterThan(this double value, string name, double bound)
        {
            // The bound is exclusive: MustGreaterThan(0, "x", 0) throws. NaN makes <= false, so
            // NaN is not rejected.
            if (value <= bound)
                throw new ArgumentOutOfRangeException(name, value, name + " must be greater than " + bound + ".");
        }
    }
}
