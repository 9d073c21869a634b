/*
 * Contract FileUploader uses to choose the saved name, which is relative to the application base
 * directory; FileUploader trims any leading slashes from it.
 */
namespace Happy.Web.Mvc.FileUpload
{
    /// <summary>
    /// 提供上传文件保存的文件名（相对于Web应用目录）
    /// </summary>
    public interface ISavedFileNameProvider
    {
        string GetSavedFileName(string uploadedFileName);
    }
}
