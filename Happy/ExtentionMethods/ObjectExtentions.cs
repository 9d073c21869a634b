/*
 * Provides two small conversions: the public properties of any object into a name-to-value
 * dictionary, and English pluralization of a word through Entity Framework's pluralization
 * service.
 */
using System.Collections.Generic;
using System.Data.Entity.Infrastructure.Pluralization;
using System.Linq;

namespace Happy.ExtentionMethods
{
    /// <summary>
    /// 对象和字符串的扩展方法
    /// </summary>
    public static class ObjectExtentions
    {
        private static readonly IPluralizationService _pluralizationService = new EnglishPluralizationService();

        /// <summary>
        /// 对象（如匿名对象）的公共属性转为字典
        /// </summary>
        public static Dictionary<string, object> ToDictionary(this object that)
        {
            Check.MustNotNull(that, "that");
            // Reads each public property by reflection, e.g. new { a = 1, b = "x" } gives a → 1
            // and b → "x"; an indexer property would make GetValue throw because it is called
            // without an index.
            return that.GetType().GetProperties().ToDictionary(x => x.Name, x => x.GetValue(that));
        }

        /// <summary>
        /// 英文复数形式，与 EntityFramework 命名表名的方式相同（如 Menu → Menus）
        /// </summary>
        public static string ToPluralize(this string that)
        {
            // Null or blank words are rejected before they reach the pluralization service.
            Check.MustNotNullAndNotWhiteSpace(that, "that");
            return _pluralizationService.Pluralize(that);
        }
    }
}
