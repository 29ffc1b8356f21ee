/*
 * Main window that puts the version in its title and, on load, downloads any missing resource
 * folders under config next to the executable before starting the update check. It registers
 * itself with the update helper singleton so the helper can report back through Stop, and it stops
 * the periodic check when the window closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AutoFarmTiktok.App.Gui.Controllers.CustomController;
using AutoFarmTiktok.App.Update;
using FontAwesome.Sharp;

namespace AutoFarmTiktok.App.Gui.Forms
{
    public class MainForm : Form
    {
        Label lblStatus = new Label { Dock = DockStyle.Fill };

        public MainForm()
        {
            Text = "AutoFarmTiktok " + UpdateHelper.GetVersion();
            ClientSize = new Size(600, 360);
            Controls.Add(lblStatus);
            UpdateHelper.Instance.mainform = this;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DownLoadResources();
            UpdateHelper.Instance.CheckUpdate();
        }

        /// <summary>
        /// Each link's file name without its extension names the folder, so a link ending in
        /// PureVPN.rar is checked as config/PureVPN and downloaded only if that folder is missing.
        /// The first exception skips the remaining downloads and is shown in a red message box.
        /// </summary>
        void DownLoadResources()
        {
            string config = Path.Combine(Application.StartupPath, "config");
            try
            {
                Directory.CreateDirectory(config);
                if (!Directory.Exists(Path.Combine(config, "ExtensionVPN"))) UpdateHelper.Instance.DownLoadExtensionVPN();
                foreach (string link in new[] { UpdateHelper.LinkFolderDefault, UpdateHelper.LinkPureVPN, UpdateHelper.LinkZenMateVPN, UpdateHelper.LinkExtensionBlockVideo })
                {
                    string name = Path.GetFileNameWithoutExtension(link);
                    if (!Directory.Exists(Path.Combine(config, name))) UpdateHelper.Instance.DownLoadFolder(link, Path.Combine("config", name), name + ".rar");
                }
            }
            catch (Exception e)
            {
                MsgBox.Show(e.Message, "Lỗi", IconChar.ExclamationTriangle, Color.Red);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            UpdateHelper.Instance.StopCheckUpdate();
            base.OnFormClosed(e);
        }

        public void Stop(string reason)
        {
            // Invoke runs the label change on the UI thread, so code on other threads can call
            // this, but the window handle must already exist.
            Invoke(new Action(() => lblStatus.Text = reason));
        }
    }
}
