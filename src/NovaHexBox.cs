/*
 * A TextBox subclass with its own default style, whose template holds an inner TextBox part named
 * tb_hexMain. Caret position and vertical scrolling are forwarded to that part.
 */
using Common.Controls.Dialog;
using System.Windows;

namespace Common.Controls
{
    public class NovaHexBox : System.Windows.Controls.TextBox
    {
        static NovaHexBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaHexBox),
                       new FrameworkPropertyMetadata(typeof(NovaHexBox)));
        }

        public int CursorIndex
        {
            get
            {
                // The part is looked up on every access, so the template must already be applied.
                var view = (this.GetTemplateChild("tb_hexMain") as System.Windows.Controls.TextBox);
                return view.SelectionStart;
            }
            set
            {
                var view = (this.GetTemplateChild("tb_hexMain") as System.Windows.Controls.TextBox);
                view.SelectionStart = value;
            }
        }

        public void VerticalScrollSynchrous(double offset)
        {
            // Returns early when FindChild yields no such part.
            var host_owner = VisualTreeHelpers.FindChild<System.Windows.Controls.TextBox>(this, "tb_hexMain");
            if (host_owner == null) return;
            host_owner.ScrollToVerticalOffset(offset);
        }
    }
}
