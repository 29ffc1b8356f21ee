using System;
using System.Drawing;
using System.Windows.Forms;
using AutoFarmTiktok.App.Update;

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
            UpdateHelper.Instance.CheckUpdate();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            UpdateHelper.Instance.StopCheckUpdate();
            base.OnFormClosed(e);
        }

        public void Stop(string reason)
        {
            Invoke(new Action(() => lblStatus.Text = reason));
        }
    }
}
