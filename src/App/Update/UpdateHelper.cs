/*
 * Keeps the application current using a host read from the UpdateHost app setting. A background
 * loop polls a version text file, compares it with the running assembly's version, and shows the
 * release notes. On confirmation, it downloads a zip, writes its files over the install folder and
 * restarts. IsAvailableUpdate stores the fetched version string in a field that the loop then uses
 * to build the notes URL, so it must run first, and mainform must be set before Update runs.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoFarmTiktok.App.Gui.Controllers.CustomController;
using AutoFarmTiktok.App.Gui.Forms;
using AutoFarmTiktok.App.Gui.Forms.SubForms;

namespace AutoFarmTiktok.App.Update
{
    public class UpdateHelper
    {
        static UpdateHelper instance;
        /// <summary>
        /// Every link below is built by concatenation when the class is first used; if the setting
        /// is absent, the null concatenates as an empty string.
        /// </summary>
        static readonly string UpdateHost = ConfigurationManager.AppSettings["UpdateHost"];
        static string LinkUpdate = UpdateHost + "/releases/main.zip";
        static string LinkNewestVersion = UpdateHost + "/version/newest.txt";
        static string LinkFileDecription = UpdateHost + "/update-decription/";
        static readonly string LinkExtensionVPN = UpdateHost + "/app/ExtensionVPN.rar";
        public static readonly string LinkFolderDefault = UpdateHost + "/app/default.rar";
        public const string LinkBrowserOrbita = "https://files.example/folders/browser";
        public static readonly string LinkPureVPN = UpdateHost + "/app/PureVPN.rar";
        public static readonly string LinkZenMateVPN = UpdateHost + "/app/ZenmateVPN.rar";
        public static readonly string LinkExtensionBlockVideo = UpdateHost + "/app/ExtensionBlockVideo.rar";
        /// <summary>
        /// Created lazily on the first get; the setter lets another instance replace it.
        /// </summary>
        public static UpdateHelper Instance { get => instance ?? (instance = new UpdateHelper()); set => instance = value; }
        /// <summary>
        /// Written by IsAvailableUpdate with line breaks stripped and read by the polling loop to
        /// name the notes file.
        /// </summary>
        string newversion;
        WebClient client;
        private UpdateHelper()
        {
            client = new WebClient();
        }
        public static string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        /// <summary>
        /// Sleeps the calling thread for 100 to 199 seconds because Next excludes max; a draw of
        /// 150, for example, sleeps 150000 ms.
        /// </summary>
        private void Randomdelay()
        {
            int min = 100, max = 200;
            Random rand = new Random();
            int time = rand.Next(min, max);
            Thread.Sleep(time * 1000);
        }
        public MainForm mainform;
        Thread thread;
        /// <summary>
        /// Aborts the polling thread only while it is alive, and exceptions from the abort are
        /// swallowed.
        /// </summary>
        public void StopCheckUpdate()
        {
            if (thread != null)
            {
                if (thread.IsAlive)
                {
                    try
                    {
                        thread.Abort();
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Starts at most one polling thread, returning at once while a previous one is still
        /// alive.
        /// </summary>
        public void CheckUpdate()
        {
            if (thread != null)
            {
                if (thread.IsAlive) return;
            }
            thread = new Thread(() =>
            {
                try
                {
                    // Repeats until the thread is aborted or an exception reaches the outer catch,
                    // which ends polling without notice.
                    while (true)
                    {
                        if (IsAvailableUpdate())
                        {
                            string decription = "";
                            DialogResult r;
                            // If the notes cannot be downloaded, the description stays empty and
                            // the dialog is still shown.
                            try
                            {
                                WebClient webClient = new WebClient();
                                Stream s = webClient.OpenRead(LinkFileDecription + newversion + ".txt");
                                using (StreamReader sr = new StreamReader(s))
                                    decription = sr.ReadToEnd();
                            }
                            catch { }
                            r = FormUpdateDecription.Show(newversion, decription.Replace("\n", "\r\n"));
                            if (r == DialogResult.OK)
                            {
                                Update();
                            }
                        }
                        Randomdelay();
                    }

                }
                catch { }
            });
            // Background, so polling does not keep the process running after the forms close.
            thread.IsBackground = true;
            thread.Start();
        }

        public void Update()
        {
            Thread _thread = new Thread(() =>
            {
                try
                {
                    // The main form's work is stopped before any file is touched.
                    mainform.Stop("Dừng để cập nhật phần mềm");
                    Application.Exit();
                    Thread.Sleep(2000);
                    // The running executable is renamed aside so that the archive's copy with the
                    // same name can be written, and any leftover from an earlier update is removed
                    // first.
                    if (File.Exists("AutoFarmTiktok Updating.exe")) File.Delete("AutoFarmTiktok Updating.exe");
                    File.Move("AutoFarmTiktok.exe", "AutoFarmTiktok Updating.exe");


                    DirectoryInfo dr = new DirectoryInfo(Application.StartupPath);
                    WebClient webClient = new WebClient();
                    Stream s = webClient.OpenRead(LinkUpdate);
                    // Entries are read directly from the response stream without saving the
                    // archive to disk.
                    ZipArchive zipArchive = new ZipArchive(s);

                    foreach (ZipArchiveEntry entry in zipArchive.Entries)
                    {
                        try
                        {
                            // Only the last path segment is kept, so files from subfolders of the
                            // archive land flat in the startup folder.
                            string name = entry.FullName.Split('/').Last();
                            // An existing file with the same name, compared without case, is
                            // deleted first; failures for a single file or entry are ignored and
                            // the loop moves on.
                            foreach (FileInfo fileInfo in dr.GetFiles())
                            {
                                try
                                {
                                    if (fileInfo.Name.ToLower() == name.ToLower()) fileInfo.Delete();
                                }
                                catch { }
                            }
                            string path = Path.Combine(Application.StartupPath, name);
                            // Extraction, with overwrite, happens only when the combined path
                            // contains a dot.
                            if (path.Contains('.')) entry.ExtractToFile(path, true);
                        }
                        catch { }
                    }
                    MsgBox.Show("Cập nhật thành công!", "Thông báo");
                    Application.Exit();
                    Thread.Sleep(2000);
                    // Launches the newly written executable after a two-second pause.
                    System.Diagnostics.Process.Start("AutoFarmTiktok.exe");
                }
                catch (Exception e)
                {
                    // Any failure shows its message and exits, and the executable stays renamed if
                    // the move had already happened.
                    MsgBox.Show(e.Message, "Lỗi", FontAwesome.Sharp.IconChar.ExclamationTriangle, System.Drawing.Color.Red);
                    Application.Exit();
                }

            });
            // Foreground, so the process stays alive after Application.Exit until this work
            // finishes.
            _thread.IsBackground = false;
            _thread.Start();


        }
        public bool IsAvailableUpdate()
        {
            try
            {
                Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

                Stream s = client.OpenRead(LinkNewestVersion);
                using (StreamReader sr = new StreamReader(s))
                    newversion = sr.ReadToEnd().Replace("\r\n", "").Replace("\n", "");

                Version newestVersion = new Version(newversion);

                if (currentVersion < newestVersion) return true;
                return false;
            }
            catch
            {
                return false;
            }
        }

        public void DownLoadExtensionVPN()
        {
            string path_rar = Path.Combine(Application.StartupPath, "config", "ExtensionVPN.rar");
            string path_unzip = Path.Combine(Application.StartupPath, "config", "ExtensionVPN");

            // Download and extraction errors reach the caller, and the archive is deleted only
            // after extraction succeeds.
            client.DownloadFile(LinkExtensionVPN, path_rar);
            ZipFile.ExtractToDirectory(path_rar, path_unzip);
            if (File.Exists(path_rar)) File.Delete(path_rar);
        }

        /// <summary>
        /// outsubpath is relative to the startup folder, and namefilezip names the temporary
        /// archive under config; it follows the same steps and error behaviour as
        /// DownLoadExtensionVPN.
        /// </summary>
        public void DownLoadFolder(string link, string outsubpath, string namefilezip)
        {
            string path = Path.Combine(Application.StartupPath, "config", namefilezip);
            string outpath = Path.Combine(Application.StartupPath, outsubpath);


            client.DownloadFile(link, path);
            ZipFile.ExtractToDirectory(path, outpath);
            if (File.Exists(path)) File.Delete(path);
        }

    }

}
