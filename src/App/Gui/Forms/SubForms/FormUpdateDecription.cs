/*
 * Modal dialog that shows a new version number with its description and asks whether to update
 * now. Show returns OK for the update button or Enter, and Cancel for the later button or Escape,
 * and disposes the form afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AutoFarmTiktok.App.Gui.Forms.SubForms
{
    public class FormUpdateDecription : Form
    {
        FormUpdateDecription(string version, string decription)
        {
            Text = "Cập nhật phần mềm";
            ClientSize = new Size(440, 300);
            StartPosition = FormStartPosition.CenterScreen;
            Button btnUpdate = new Button { Text = "Cập nhật ngay", DialogResult = DialogResult.OK, AutoSize = true };
            Button btnLater = new Button { Text = "Để sau", DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            // In right-to-left flow the first button added sits rightmost, so the later button is
            // at the right edge.
            buttons.Controls.AddRange(new Control[] { btnLater, btnUpdate });
            // The fill text box is added before the docked label and panel, so it is laid out last
            // and takes only the space they leave.
            Controls.Add(new TextBox { Text = decription, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill });
            Controls.Add(new Label { Text = "Đã có phiên bản mới: " + version, Dock = DockStyle.Top, Height = 30 });
            Controls.Add(buttons);
            AcceptButton = btnUpdate;
            CancelButton = btnLater;
        }

        public static DialogResult Show(string version, string decription)
        {
            using (FormUpdateDecription form = new FormUpdateDecription(version, decription)) return form.ShowDialog();
        }
    }
}
