/*
 * Small modal message dialog with a FontAwesome icon, a text label and an OK button. The
 * constructor is private, so the dialog is used only through the static Show methods, which build
 * it, block until it closes and then dispose it.
 */
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace AutoFarmTiktok.App.Gui.Controllers.CustomController
{
    public class MsgBox : Form
    {
        MsgBox(string text, string caption, IconChar icon, Color color)
        {
            Text = caption;
            ClientSize = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 95) };
            Controls.Add(new IconPictureBox { IconChar = icon, IconColor = color, Location = new Point(12, 12), Size = new Size(48, 48) });
            Controls.Add(new Label { Text = text, Location = new Point(72, 12), Size = new Size(276, 75) });
            Controls.Add(btnOk);
            // Enter closes the dialog with OK, while closing it from the title bar returns Cancel
            // instead.
            AcceptButton = btnOk;
        }

        /// <summary>
        /// Uses a blue information icon by default.
        /// </summary>
        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, IconChar.InfoCircle, Color.DodgerBlue);
        }

        public static DialogResult Show(string text, string caption, IconChar icon, Color color)
        {
            using (MsgBox msgBox = new MsgBox(text, caption, icon, color)) return msgBox.ShowDialog();
        }
    }
}
