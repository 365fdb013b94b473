// Stand-in for Syncfusion's WinForms controls (SfForm, SfButton, AutoLabel), which are served only
// behind a paid licence key. Plain WinForms controls with the members the forms set; the title bar
// styles are kept and not drawn; AutoLabel sizes itself to its text.
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Syncfusion.WinForms.Controls
{
    public class SfForm : Form
    {
        public FormStyle Style { get; } = new FormStyle();
    }

    public class FormStyle
    {
        public TitleBarStyle TitleBar { get; } = new TitleBarStyle();
        public MdiChildStyle MdiChild { get; } = new MdiChildStyle();
    }

    public class TitleBarStyle
    {
        public int Height { get; set; }
        public Color BackColor { get; set; }
        public Color IconBackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color CloseButtonForeColor { get; set; }
        public Color MaximizeButtonForeColor { get; set; }
        public Color MinimizeButtonForeColor { get; set; }
        public Color HelpButtonForeColor { get; set; }
        public HorizontalAlignment IconHorizontalAlignment { get; set; }
        public Font Font { get; set; }
        public HorizontalAlignment TextHorizontalAlignment { get; set; }
        public VerticalAlignment TextVerticalAlignment { get; set; }
    }

    public class MdiChildStyle
    {
        public HorizontalAlignment IconHorizontalAlignment { get; set; }
        public VerticalAlignment IconVerticalAlignment { get; set; }
    }

    public class SfButton : Button
    {
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public class AutoLabel : Label
    {
        public AutoLabel()
        {
            AutoSize = true;
        }
    }
}
