/*
 * A small hover indicator that paints itself as a solid rectangle, white while the pointer is over
 * it or IsEnter is set, and gray otherwise. Mouse enter, mouse leave and the IsEnter setter all
 * write the same flag and invalidate, so the next paint shows whichever state was set last. The
 * control draws everything itself with double buffering.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace Banner
{
    public class dark_light : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// This int field hides the inherited object Tag. Code that sees the control as a
        /// dark_light reads this field, while code that sees it as a Control reads the base
        /// property. It starts at -1.
        /// </summary>
        public int Tag = -1;
        public dark_light()
        {
            // Fixed width and height styles keep auto-scaling from changing the 10 by 5 size set
            // below.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.FixedHeight | ControlStyles.FixedWidth, true);
            // UserPaint with AllPaintingInWmPaint routes all drawing through the Paint handler,
            // and double buffering avoids flicker on each hover repaint.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            DoubleBuffered = true;
            this.Paint += Dark_light_Paint;
            InitializeComponent();
            this.Width = 10;
            this.Height = 5;
            this.MouseLeave += Dark_light_MouseLeave; ;
            this.MouseEnter += Dark_light_MouseEnter;

        }

        private void Dark_light_MouseEnter(object sender, EventArgs e)
        {
            isEnter = true;
            this.Invalidate();
        }

        private void Dark_light_MouseLeave(object sender, EventArgs e)
        {
            isEnter = false;
            this.Invalidate();
        }

        bool isEnter = false;

        public bool IsEnter
        {
            get { return isEnter; }
            set { 
                isEnter = value; 
                this.Invalidate();
            }
        }

        /// <summary>
        /// The rectangle is always 10 by 5 at the origin, whatever the control's size. It is
        /// outlined and filled in one color: white when isEnter is true, gray otherwise.
        /// </summary>
        private void Dark_light_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (isEnter)
            {
                var rectangle = new Rectangle(0, 0, 10, 5);
                using var pen = new Pen(Color.White, 1);
                g.DrawRectangle(pen, rectangle);
                using var brush = new System.Drawing.SolidBrush(Color.White);
                g.FillRectangle(brush, rectangle);
            }
            else
            {
                var rectangle = new Rectangle(0, 0, 10, 5);
                using var pen = new Pen(Color.Gray, 1);
                g.DrawRectangle(pen, rectangle);
                using var brush = new System.Drawing.SolidBrush(Color.Gray);
                g.FillRectangle(brush, rectangle);
            }


        }
        protected override void WndProc(ref Message m)
        {
            {
                // This message is dropped here, so the base handler never acts on it; every other
                // message goes on to base.WndProc.
                if (m.Msg == 0x0014)
                {
                    return;
                }
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
