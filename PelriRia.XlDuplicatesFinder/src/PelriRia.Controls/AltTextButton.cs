using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls
{
    /// <summary>
    /// A button that can draw a drop-down arrow at its right end. A click on the arrow raises
    /// ArrowClick instead of Click.
    /// </summary>
    public class AltTextButton : Button
    {
        private const int ArrowWidth = 15;
        private bool arrowVisible;
        private bool arrowHit;

        public enum ActiveTextEnum
        {
            Main
        }

        /// <summary>
        /// The text the button shows; Main is its Text.
        /// </summary>
        public ActiveTextEnum ActiveText { get; set; }

        public bool ArrowVisible
        {
            get { return arrowVisible; }
            set
            {
                arrowVisible = value;
                // Keeps the centred text clear of the arrow.
                Padding = new Padding(0, 0, value ? ArrowWidth : 0, 0);
                Invalidate();
            }
        }

        public event EventHandler ArrowClick;

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (!arrowVisible)
                return;
            int x = Width - ArrowWidth;
            int y = Height / 2;
            pevent.Graphics.DrawLine(SystemPens.ControlDark, x, 5, x, Height - 6);
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new Point[] { new Point(x + 4, y - 2), new Point(x + 11, y - 2), new Point(x + 7, y + 2) });
        }

        /// <summary>
        /// The button raises its click from inside the mouse-up handling, so the hit is known
        /// there and forgotten afterwards; a keyboard click is never an arrow click.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            arrowHit = arrowVisible && mevent.X >= Width - ArrowWidth;
            base.OnMouseUp(mevent);
            arrowHit = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (!arrowHit)
                base.OnClick(e);
            else if (ArrowClick != null)
                ArrowClick(this, e);
        }
    }
}
