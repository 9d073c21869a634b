/*
 * A base class gives each test a fresh SQLite database in its own temp directory and boots the
 * application as at start-up. The constructor points the DataDirectory substitution at that
 * directory, runs Menus.sql into Navigation.db and then calls Bootstrap, so the database exists
 * before boot. Because the data directory is process-wide, the assembly turns off parallel test
 * runs. The helpers run controller actions on a separate thread, parse their JSON content and
 * create menus.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Web.Mvc;
using Happy.Navigation.Controllers.Menus;
using Happy.Navigation.Query.Menus;
using Happy.Navigation.Web;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Happy.Tests
{
    /// <summary>
    /// 每个测试：由 Menus.sql 建立新的 SQLite 数据库，并像 Application_Start 一样启动
    /// </summary>
    public abstract class NavigationTest
    {
        protected NavigationTest()
        {
            var directory = Path.Combine(Path.GetTempPath(), "happy-tests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            // Connection strings that use the DataDirectory substitution now resolve into this
            // test's directory.
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(directory, "Navigation.db")))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // The relative path is resolved against the current directory, so Menus.sql must
                // sit where the tests run.
                command.CommandText = File.ReadAllText("Menus.sql");
                command.ExecuteNonQuery();
            }
            Global.Bootstrap();
        }

        /// <summary>
        /// 在新线程中执行，如同一个请求：有它自己的工作单元
        /// </summary>
        protected static T InRequest<T>(Func<T> action)
        {
            T result = default(T);
            Exception error = null;
            // Runs the action on a new thread and waits for it. An exception is caught on that
            // thread and rethrown here with its original stack trace, so Assert.Throws sees the
            // real exception type.
            var thread = new Thread(() =>
            {
                try { result = action(); }
                catch (Exception e) { error = e; }
            });
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>
        /// 在一个请求中调用 MenuController 的动作，返回其JSON
        /// </summary>
        protected static JObject Menu(Func<MenuController, ActionResult> action)
        {
            // Each action used here must return a ContentResult holding JSON, or the cast fails.
            return JObject.Parse(((ContentResult)InRequest(() => action(new MenuController()))).Content);
        }

        protected static MenuView Create(string title, int order, MenuView parent = null)
        {
            // A null parent sends a null ParentId, which creates a root menu.
            var json = Menu(x => x.Create(new MenuView { Title = title, Order = order, ParentId = parent == null ? (Guid?)null : parent.Id }));
            return json["items"].ToObject<MenuView>();
        }
    }
}
