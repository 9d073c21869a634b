/*
 * Takes one uploaded file per request and stores it in a subdirectory under a base directory from
 * app settings, then returns its relative URL in ExtJs JSON form. Both actions build a
 * FileUploader through CreateFileUploader, which checks the subdirectory and names saved files
 * with GUIDs. Only image uploads get an extension pattern. Failures during the upload come back as
 * success=false with the exception message.
 */
using System;
using System.Configuration;
using System.Web.Mvc;
using Happy.Web.Mvc;
using Happy.Web.Mvc.FileUpload;
using Happy.Web.Mvc.Utils;

namespace Happy.Web.Mvc.ExtJs
{
	/// <summary>
	/// ExtJs文件上传对应的Controller，成功返回状态为true
	/// </summary>
	public class ExtJsFileUploadController : AjaxController
	{
		#region ExtJs文件上传的相关路径、正则等
		private static readonly string _ExtJs_Upload_Files_Relative_Url_Setting_Name = "ExtJs_Upload_Files_Relative_Url";
		private static readonly string _ExtJs_Upload_Files_Relative_Url_Default_Value = "/ExtJs_Upload_Files";

		private static readonly string _ExtJs_Upload_Image_Extension_Reg_Setting_Name = "ExtJs_Upload_Image_Extension_Reg";
		// http://stackoverflow.com/questions/5038465/regex-to-validate-images-jpg-bmp-png-and-tiff
		private static readonly string _ExtJs_Upload_Image_Extension_Reg_Default_Value = 
			"\\.(jpeg|jpg|gif|png|bmp)$";
		#endregion

		#region ExtJs文件上传
		public ActionResult UploadLink(string childDirectory)
		{
			// Without a given subdirectory, links go to "Links" under the base directory.
			childDirectory = childDirectory ?? "Links"; // 不允许将用户指定的全部附件都上传到 ExtJs_Upload_Files_Relative_Url目录下
			var fileUploader = CreateFileUploader(childDirectory);

			return Upload(fileUploader);
		}

		public ActionResult UploadImage(string childDirectory)
		{
			childDirectory = childDirectory ?? "Images"; // 不允许将用户指定的全部图片都上传到 ExtJs_Upload_Files_Relative_Url目录下
			var fileUploader = CreateFileUploader(childDirectory);
			
			// Only image uploads are limited by extension; the app setting overrides the built-in
			// pattern, and UploadLink sets no pattern.
			fileUploader.AllowedFileExtensionReg =
				ConfigurationManager.AppSettings[_ExtJs_Upload_Image_Extension_Reg_Setting_Name]
				?? _ExtJs_Upload_Image_Extension_Reg_Default_Value;

			return Upload(fileUploader);
		}

		private static FileUploader CreateFileUploader(string childDirectory)
		{
			// This check runs before Upload's try block, so the ArgumentException escapes to the
			// caller and is not turned into a JSON reply.
			if (!IsChildDirectoryWithinBase(childDirectory))
			{
				throw new ArgumentException("Invalid child directory.", "childDirectory");
			}

			string basicDirectory = ConfigurationManager.AppSettings[_ExtJs_Upload_Files_Relative_Url_Setting_Name]
				?? _ExtJs_Upload_Files_Relative_Url_Default_Value;

			// With no settings and the default "Images", files are saved under
			// "/ExtJs_Upload_Files/Images".
			ISavedFileNameProvider savedFileNameProvider = new GuidSavedFileNameProvider(basicDirectory + "/" + childDirectory);

			return new FileUploader(savedFileNameProvider);
		}

		private static bool IsChildDirectoryWithinBase(string childDirectory)
		{
			// Both slash kinds are split on, so "a\..\b" and "a/../b" are checked the same way.
			foreach (var segment in childDirectory.Split('/', '\\'))
			{
				var trimmed = segment.Trim();
				// A segment of two or more characters made only of dots, such as ".." or "...", is
				// rejected; a single "." and empty segments pass.
				if (trimmed.Length > 1 && trimmed.Trim('.').Length == 0)
				{
					return false;
				}
				// A colon anywhere in a segment rejects the path, e.g. "C:\x".
				if (trimmed.IndexOf(':') >= 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 实现ExtJs上传文件处理的约定，成功返回状态为true
		/// </summary>
		/// <param name="fileUploader">文件上传处理对象</param>
		/// <returns></returns>
		private ActionResult Upload(FileUploader fileUploader)
		{
			try
			{
				// Only the first file in the request is processed; any others are ignored.
				var result = fileUploader.Upload(base.Request.Files[0]);
				var relativeUrl = UrlUtil.GetRelativeUrl(result.SavedFileName);	// 取得相对路径，符合Apache和nginx环境要求
				return NewtonsoftJson(new
				{
					success = true,
					fileRelativeUrl = relativeUrl
				});
			}
			catch (Exception e)
			{
				// Exceptions from the uploader or from building the URL are returned as JSON with
				// success=false and the message, instead of propagating.
				return NewtonsoftJson(new
				{
					success = false, 
					message = e.Message
				});
			}
		}
		#endregion
	}
}
