// Stand-in for Framework.Controls.XpProgressBar, a third-party progress bar control: it paints the
// bar up to Position between PositionMin and PositionMax, with Text centred over it.
namespace Framework.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class XpProgressBar : Control
    {
        private int position;
        private int positionMin;
        private int positionMax = 100;

        public XpProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            ColorBackGround = Color.White;
            ColorBarBorder = Color.LightGreen;
            ColorBarCenter = Color.Green;
            ColorText = Color.Black;
        }

        public Color ColorBackGround { get; set; }
        public Color ColorBarBorder { get; set; }
        public Color ColorBarCenter { get; set; }
        public Color ColorText { get; set; }

        public int Position
        {
            get { return position; }
            set { position = Math.Max(positionMin, Math.Min(positionMax, value)); Invalidate(); }
        }

        public int PositionMin
        {
            get { return positionMin; }
            set { positionMin = value; Invalidate(); }
        }

        public int PositionMax
        {
            get { return positionMax; }
            set { positionMax = value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            int range = Math.Max(1, positionMax - positionMin);
            Rectangle bar = new Rectangle(1, 1, (Width - 2) * (position - positionMin) / range, Height - 2);
            using (Brush background = new SolidBrush(ColorBackGround))
                e.Graphics.FillRectangle(background, bounds);
            using (Brush center = new SolidBrush(ColorBarCenter))
                e.Graphics.FillRectangle(center, bar);
            using (Pen border = new Pen(ColorBarBorder))
                e.Graphics.DrawRectangle(border, bounds);
            TextRenderer.DrawText(e.Graphics, Text, Font, bounds, ColorText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
