/*
 * Tests the update helper against a local HTTP server that each test starts for one path and
 * disposes when it is done. IsAvailableUpdate is checked by serving the newest version text, and
 * the private newversion field is read by reflection. DownLoadFolder is checked by serving a zip
 * archive under a .rar name and then inspecting the unpacked files. The helper is a shared
 * singleton, so all these tests use the same instance.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using AutoFarmTiktok.App.Update;
using Xunit;

namespace AutoFarmTiktok.Tests
{
    public class UpdateHelperTests
    {
        // the tests' App.config points UpdateHost here
        const string Host = "http://127.0.0.1:18765/";

        /// <summary>
        /// Answers every request with body, using status 200 only for path and 404 otherwise, so a
        /// request to the wrong path shows up as a failure. The loop ends when disposing the
        /// listener makes GetContext throw, and that exception is swallowed. The background flag
        /// keeps the thread from holding the test process open.
        /// </summary>
        static HttpListener Serve(string path, byte[] body)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(Host);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        context.Response.StatusCode = context.Request.Url.AbsolutePath == path ? 200 : 404;
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// Serves newest for a single check and stops the server before returning, so later calls
        /// find no server.
        /// </summary>
        static bool IsAvailableUpdate(string newest)
        {
            using (Serve("/version/newest.txt", Encoding.UTF8.GetBytes(newest))) return UpdateHelper.Instance.IsAvailableUpdate();
        }

        [Fact]
        public void UpdateIsAvailableOnlyWhenTheServerHasANewerVersion()
        {
            Assert.True(IsAvailableUpdate("1.0.1.0\n"));
            Assert.False(IsAvailableUpdate("1.0.0.0\n"));
            // a newest.txt written on Windows: the version that names the description file keeps no "\r"
            Assert.True(IsAvailableUpdate("1.0.1.0\r\n"));
            Assert.Equal("1.0.1.0", typeof(UpdateHelper).GetField("newversion", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UpdateHelper.Instance));
            // the periodic check closes each answer: it does not use up the connections to the server
            using (Serve("/version/newest.txt", Encoding.UTF8.GetBytes("1.0.1.0")))
                for (int i = 0; i < 3; i++) Assert.True(UpdateHelper.Instance.IsAvailableUpdate());
        }

        [Fact]
        public void NoUpdateWhenTheServerAnswersNoVersionOrNothing()
        {
            Assert.False(IsAvailableUpdate("<html>Lỗi</html>"));
            // This runs after the listener above has been disposed, so nothing answers at the
            // host.
            Assert.False(UpdateHelper.Instance.IsAvailableUpdate());
        }

        [Fact]
        public void DownLoadFolderUnpacksTheArchiveAndDeletesIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // The zip is built in memory, and disposing the archive writes its entries before
            // ToArray reads them.
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("PureVPN.txt").Open()))
            {
                writer.Write("PureVPN");
            }
            using (Serve("/app/PureVPN.rar", zip.ToArray()))
            {
                // The paths are absolute under the temp folder, and the assertions below rely on
                // the archive being unpacked and deleted by the time this call returns.
                UpdateHelper.Instance.DownLoadFolder(Host + "app/PureVPN.rar", Path.Combine(dir, "PureVPN"), Path.Combine(dir, "PureVPN.rar"));
            }
            Assert.Equal("PureVPN", File.ReadAllText(Path.Combine(dir, "PureVPN", "PureVPN.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "PureVPN.rar")));
            Directory.Delete(dir, true);
        }
    }
}
