/*
 * Turns a saved file's full path back into a site-relative URL by cutting off the application base
 * directory and changing backslashes to slashes.
 */
using System;
using Happy.ExtentionMethods;

namespace Happy.Web.Mvc.Utils
{
    /// <summary>
    /// URL工具
    /// </summary>
    public static class UrlUtil
    {
        /// <summary>
        /// Web应用目录下已保存文件的站点相对URL（Web应用在站点根上）
        /// </summary>
        public static string GetRelativeUrl(string savedFileName)
        {
            Check.MustNotNullAndNotWhiteSpace(savedFileName, "savedFileName");
            var relativePath = savedFileName.Substring(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\').Length);
            return relativePath.Replace('\\', '/');
        }
    }
}
