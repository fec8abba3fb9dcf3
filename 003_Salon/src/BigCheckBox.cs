/*
 * Shows a checkbox captioned NO RECEIPT, held at 200 by 30 pixels, whose paint step draws an
 * enlarged 25-pixel box over the standard rendering.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows;

namespace Salon
{
    class BigCheckBox : CheckBox
    {
        public BigCheckBox()
        {
            this.Text = "NO RECEIPT";
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        public override bool AutoSize {
            get
            {
                return base.AutoSize;
            }
            set
            {
                // Ignores the value given, so AutoSize stays off and the fixed size isn't
                // recalculated from the text.
                base.AutoSize = false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Height = 30;
            Width = 200;
            int boxSize = 25;
            var bounds = new Rectangle(new System.Drawing.Point(0, 1), new System.Drawing.Size(boxSize, boxSize));
            // Drawn after base painting, so it covers the default small box.
            ControlPaint.DrawCheckBox(e.Graphics, bounds, (Checked) ? ButtonState.Checked : ButtonState.Normal);
        }
    }
}
