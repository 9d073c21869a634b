/*
 * Saves an uploaded file under the application's base directory. Upload checks the client file
 * name against an optional regular expression, asks the injected ISavedFileNameProvider for a
 * relative target name, creates the folder if needed, writes the file and returns its full path.
 * UrlUtil.GetRelativeUrl can turn that path back into a site-relative URL.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Happy.ExtentionMethods;

namespace Happy.Web.Mvc.FileUpload
{
    /// <summary>
    /// 把上传的文件保存到Web应用目录下
    /// </summary>
    public sealed class FileUploader
    {
        private readonly ISavedFileNameProvider _savedFileNameProvider;

        public FileUploader(ISavedFileNameProvider savedFileNameProvider)
        {
            Check.MustNotNull(savedFileNameProvider, "savedFileNameProvider");
            _savedFileNameProvider = savedFileNameProvider;
        }

        /// <summary>
        /// 上传文件名必须匹配的正则表达式，为null时不限制
        /// </summary>
        public string AllowedFileExtensionReg { get; set; }

        /// <summary>
        /// 保存上传的文件
        /// </summary>
        public FileUploadResult Upload(HttpPostedFileBase file)
        {
            Check.MustNotNull(file, "file");
            // Regex.IsMatch accepts a match anywhere in the name, so the pattern needs its own
            // anchors; e.g. "\.(jpg|png)$" accepts "A.JPG", since case is ignored.
            if (AllowedFileExtensionReg != null
                && !Regex.IsMatch(file.FileName, AllowedFileExtensionReg, RegexOptions.IgnoreCase))
            {
                // Only the file-name part goes into the message, not any client path.
                throw new InvalidOperationException("The file type is not allowed: " + Path.GetFileName(file.FileName));
            }

            // Leading slashes are trimmed because Path.Combine returns the second part alone when
            // that part is rooted, so "/upload/x.png" would otherwise escape the base directory.
            var relativeFileName = _savedFileNameProvider.GetSavedFileName(file.FileName).TrimStart('/', '\\');
            var savedFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relativeFileName);
            // CreateDirectory does nothing when the folder already exists, so it is safe to call
            // it for every upload.
            Directory.CreateDirectory(Path.GetDirectoryName(savedFileName));
            file.SaveAs(savedFileName);

            // The path is absolute; UrlUtil.GetRelativeUrl turns it into a URL.
            return new FileUploadResult { SavedFileName = savedFileName };
        }
    }

    /// <summary>
    /// 文件上传的结果
    /// </summary>
    public sealed class FileUploadResult
    {
        /// <summary>
        /// 保存的文件（完整路径）
        /// </summary>
        public string SavedFileName { get; set; }
    }
}
