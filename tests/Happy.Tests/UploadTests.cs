/*
 * Tests the ExtJs upload controller with minimal fakes of the HTTP context, request, file
 * collection and posted file. The fakes supply only what these actions read: one file with a name,
 * whose SaveAs writes the given bytes. Each test parses the action's JSON content and checks that
 * the returned relative URL, appended to the application base directory, points at the saved file.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Happy.Web.Mvc.ExtJs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Happy.Tests
{
    /// <summary>
    /// ExtJsFileUploadController：上传的文件保存在Web应用目录下，返回的URL指向它
    /// </summary>
    public class UploadTests
    {
        /// <summary>
        /// Its SaveAs writes exactly the given bytes, so a test can compare the saved file with
        /// them.
        /// </summary>
        private sealed class PostedFile : HttpPostedFileBase
        {
            private readonly string _fileName;
            private readonly byte[] _content;

            public PostedFile(string fileName, byte[] content)
            {
                _fileName = fileName;
                _content = content;
            }

            public override string FileName { get { return _fileName; } }

            public override void SaveAs(string filename)
            {
                File.WriteAllBytes(filename, _content);
            }
        }

        private sealed class Files : HttpFileCollectionBase
        {
            private readonly HttpPostedFileBase _file;

            public Files(HttpPostedFileBase file) { _file = file; }

            /// <summary>
            /// Returns the same file for every index, so the collection looks like it holds that
            /// one file.
            /// </summary>
            public override HttpPostedFileBase this[int index] { get { return _file; } }
        }

        private sealed class Request : HttpRequestBase
        {
            private readonly HttpFileCollectionBase _files;

            public Request(HttpFileCollectionBase files) { _files = files; }

            public override HttpFileCollectionBase Files { get { return _files; } }
        }

        private sealed class Context : HttpContextBase
        {
            private readonly HttpRequestBase _request;

            public Context(HttpRequestBase request) { _request = request; }

            public override HttpRequestBase Request { get { return _request; } }
        }

        private static JObject Upload(string fileName, byte[] content, Func<ExtJsFileUploadController, ActionResult> action)
        {
            var controller = new ExtJsFileUploadController();
            var context = new Context(new Request(new Files(new PostedFile(fileName, content))));
            // Wires the fake context in, so the controller's Request.Files resolves to the single
            // fake file.
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            return JObject.Parse(((ContentResult)action(controller)).Content);
        }

        [Fact]
        public void UploadImage_SavesTheFileWhereItsUrlPoints()
        {
            var content = new byte[] { 137, 80, 78, 71 };

            // A full Windows-style path is passed. With no directory given, the file goes under
            // Images, and the URL keeps the original extension in upper case.
            var json = Upload(@"C:\photos\Logo.PNG", content, x => x.UploadImage(null));

            var url = (string)json["fileRelativeUrl"];
            Assert.True((bool)json["success"]);
            Assert.StartsWith("/ExtJs_Upload_Files/Images/", url);
            Assert.EndsWith(".PNG", url);
            // The URL starts with '/' and is appended to the base directory as it is, so the bytes
            // read back from there must match the bytes sent.
            Assert.Equal(content, File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + url));
        }

        [Fact]
        public void UploadLink_IntoAChildDirectory()
        {
            // A directory argument puts the file under that subdirectory of the upload root.
            var url = (string)Upload("notes.txt", new byte[] { 1 }, x => x.UploadLink("Docs/2024"))["fileRelativeUrl"];

            Assert.StartsWith("/ExtJs_Upload_Files/Docs/2024/", url);
            Assert.True(File.Exists(AppDomain.CurrentDomain.BaseDirectory + url));
        }

        [Fact]
        public void Upload_RefusesNonImagesAndDirectoriesOutsideTheBase()
        {
            // A non-image file is refused in the JSON, with success false and a message naming the
            // file. A directory that climbs above the base throws ArgumentException instead.
            var json = Upload("notes.txt", new byte[] { 1 }, x => x.UploadImage(null));

            Assert.False((bool)json["success"]);
            Assert.Contains("notes.txt", (string)json["message"]);
            Assert.Throws<ArgumentException>(() => Upload("a.png", new byte[] { 1 }, x => x.UploadImage("../..")));
        }
    }
}
