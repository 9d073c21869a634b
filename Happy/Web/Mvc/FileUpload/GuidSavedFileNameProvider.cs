/*
 * Names each saved upload with a fresh Guid inside a fixed directory, keeping only the extension
 * of the client's file name, so uploads with the same name do not overwrite each other.
 */
using System;
using System.IO;
using Happy.ExtentionMethods;

namespace Happy.Web.Mvc.FileUpload
{
    /// <summary>
    /// 在指定目录下以新的Guid为文件名，保留上传文件的扩展名
    /// </summary>
    public sealed class GuidSavedFileNameProvider : ISavedFileNameProvider
    {
        private readonly string _directory;

        public GuidSavedFileNameProvider(string directory)
        {
            Check.MustNotNullAndNotWhiteSpace(directory, "directory");
            _directory = directory;
        }

        public string GetSavedFileName(string uploadedFileName)
        {
            // E.g. directory "upload" and "cat.PNG" give "upload\<guid>.PNG" on Windows; a name
            // with no extension gives just the Guid.
            return Path.Combine(_directory, Guid.NewGuid() + Path.GetExtension(uploadedFileName));
        }
    }
}
