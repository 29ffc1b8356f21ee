// Stand-in for the FontAwesome.Sharp package, which the NuGet registry here does not serve:
// only the members this program uses. The glyphs come from the "FontAwesome" font (Debian's fonts-font-awesome).
using System.Drawing;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    public enum IconChar
    {
        InfoCircle = 0xf05a,
        ExclamationTriangle = 0xf071
    }

    public class IconPictureBox : PictureBox
    {
        public IconChar IconChar { get; set; }
        public Color IconColor { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            using (Font font = new Font("FontAwesome", Height * 0.7f, GraphicsUnit.Pixel))
            using (SolidBrush brush = new SolidBrush(IconColor))
            {
                pe.Graphics.DrawString(char.ConvertFromUtf32((int)IconChar), font, brush, 0, 0);
            }
        }
    }
}
