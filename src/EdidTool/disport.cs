/*
 * A self-drawn card for one display port, with detect and lock buttons placed on it. Its border,
 * header shape and centered resolution text are drawn in black, red or green according to
 * LockStatus. Setting Resolution or LockStatus repaints the card, while the index, screen and type
 * properties are plain storage. update_lang switches the button captions and the no-signal
 * placeholder between Chinese and English, and Compare lets a list of cards be sorted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Sunny.UI;



namespace EdidTool
{
    public class disport : UserControl, IComparer<disport>
    {
        /// <summary>
        /// Starts as the Chinese no-signal placeholder that update_lang swaps with its English
        /// form.
        /// </summary>
        private String _resolution = "未连接";
        private int _screenType = -1;
        private int _displayIndex = -1;
        private LockStatus _lockStatus;
        private Screen _screen;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Public so the owner can attach click handlers; this control adds none.
        /// </summary>
        public UIButton checkButton;
        public UIButton lockButton;
        UIPanel panel;

        public disport()
        {
            InitializeComponent();

            // ResizeRedraw makes a size change repaint the whole card, and double buffering hides
            // the clear-and-redraw flicker.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);

            //设置尺寸。
            this.Width = 203;
            this.Height = 122;

            //初始化按钮。
            checkButton = new UIButton();
            lockButton = new UIButton();
            this.Paint += new PaintEventHandler(Disport_Paint);
            checkButton.Size = new System.Drawing.Size(73, 29);
            // Both buttons sit at y 80, below the text centered at y 60.
            checkButton.Location = new System.Drawing.Point(20, 80);
            lockButton.Size = new System.Drawing.Size(73, 29);
            lockButton.Location = new System.Drawing.Point(111, 80);
            checkButton.Text = "检测";
            lockButton.Text = "锁定";
            this.Controls.Add(checkButton);
            this.Controls.Add(lockButton);

        }
        /// <summary>
        /// 当前接口的索引。
        /// </summary>
        public int DisportIndex
        {
            get { return _displayIndex; }
            set { _displayIndex = value; }
        }

        /// <summary>
        /// 当前接口关联的显示器。
        /// </summary>
        public Screen Screen
        {
            get { return _screen; }
            set { _screen = value; }

        }

        public int ScreenType
        {
            get { return _screenType; }
            set
            {
                _screenType = value;
            }
        }
        public string Resolution
        {
            get { return _resolution; }
            set
            {
                this._resolution = value;
                Invalidate();
            }
        }

        public LockStatus LockStatus
        {
            get { return _lockStatus; }
            set
            {
                this._lockStatus = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only the placeholder is swapped, so a real resolution string survives a language change.
        /// Example: with Lang 1, "未连接" becomes "NoSignal", and the repaint follows from the
        /// Resolution setter.
        /// </summary>
        public void update_lang( CfgFileSettins cfg )
        {
            
            if (cfg.Lang == 0)
            {
                if (this.Resolution == "NoSignal") {
                    this.Resolution = "未连接";
                }
                checkButton.Text = "检测";
                lockButton.Text = "锁定";
            }
            else
            {
                if (this.Resolution == "未连接")
                {
                    this.Resolution = "NoSignal";
                }
                checkButton.Text = "Detect";
                lockButton.Text = "Lock";
            }


        }
        /// <summary>
        /// Clears to white, then, for a known LockStatus, draws a 4-pixel border, the header shape
        /// and bar, and the outlined resolution text in one color: black for Disconnect, red for
        /// Lock, green for Unlock. Any other status leaves only the white background and the
        /// buttons.
        /// </summary>
        private void Disport_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            g.Clear(Color.White);

            //绘制头部。
            PointF[] points = new PointF[]{
                    new PointF(70, 13),
                    new PointF(133, 13),
                    new PointF(133, 35),
                    new PointF(79.5f, 35),
                    new PointF(70, 26.5f),
                    new PointF(70, 13)
                };
            // Three joined segments, from (80,25) up to (80,21), across to (123,21) and down to
            // (123,25), form a bar inside the header shape defined above. That shape's lower-left
            // corner is cut from (79.5,35) to (70,26.5).
            Point[] barPoints = new Point[]{
                    new Point(80, 25),
                    new Point(80, 21),
                    new Point(123, 21),
                    new Point(123, 25),
                };

            //写入文字标识（显示名称）。
            using FontFamily family = new FontFamily("宋体");
            using Pen outline = new Pen(Color.FromArgb(0, 0, 0), 1);
            // Center alignment on both axes makes the text origin (100,60) the middle of the
            // string rather than its top-left corner.
            using StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center; // 等同于GDI的DT_CENTER
            format.LineAlignment = StringAlignment.Center; // 等同于GDI的DT_VCENTER

                     
            if (_lockStatus == LockStatus.Disconnect)
            {
                using Pen myPen = new Pen(Color.FromArgb(0, 0, 0), 4);
                g.DrawRectangle(myPen, new Rectangle(0, 0, Width, Height));
                myPen.Width = 2;
                g.DrawLines(myPen, points);
                g.DrawLines(myPen, barPoints);
                DrawPrettyText(g, Resolution, 22, family, new Point(100, 60), format, Brushes.Black, outline);
            }
            else if (_lockStatus == LockStatus.Lock)
            {
                using Pen myPen = new Pen(Color.FromArgb(255, 0, 0), 4);
                g.DrawRectangle(myPen, new Rectangle(0, 0, Width, Height));
                myPen.Width = 2;
                g.DrawLines(myPen, points);
                g.DrawLines(myPen, barPoints);
                outline.Color = Color.FromArgb(255, 0, 0);
                DrawPrettyText(g, Resolution, 22, family, new Point(100, 60), format, Brushes.Red, outline);
            }
            else if (_lockStatus == LockStatus.Unlock)
            {
                using Pen myPen = new Pen(Color.FromArgb(0, 255, 0), 4);
                g.DrawRectangle(myPen, new Rectangle(0, 0, Width, Height));
                using Brush greenbrush = new SolidBrush(Color.FromArgb(0, 255, 0));
                myPen.Width = 2;
                g.DrawLines(myPen, points);
                g.DrawLines(myPen, barPoints);
                outline.Color = Color.FromArgb(0, 255, 0);
                DrawPrettyText(g, Resolution, 22, family, new Point(100, 60), format, greenbrush, outline);
            }

        }
        /// <summary>
        /// Turns the text into a path so it can be filled and then stroked; the outline is drawn
        /// second so it sits on top of the fill. Size is the em height in graphics units, 22 for
        /// every caller here.
        /// </summary>
        public void DrawPrettyText(System.Drawing.Graphics graphics, string text, float size, FontFamily family, Point origin, StringFormat format, Brush fill, Pen outline)
        {
            using System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddString(text, family, (int)System.Drawing.FontStyle.Regular, size, origin, format);
            graphics.FillPath(fill, path);
            graphics.DrawPath(outline, path);
        }

        /*对所有控件进行排序用的，按照ScreenType从小到大进行排序*/
        public int Compare(disport x, disport y)
        {
            // Ignores the instance it is called on, so any disport can act as the comparer. Types
            // 2 and 5 give -1, types 5 and 2 give 1, and equal types give 0.
            if (x.ScreenType == y.ScreenType)
            {
                return 0;
            }
            return x.ScreenType > y.ScreenType ? 1 : -1;
        }

        /// <summary>
        /// Plain flag for the owner; painting uses LockStatus, not this.
        /// </summary>
        public bool connected { get; set; } = false;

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
            this.SuspendLayout();
            // 
            // disport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "disport";
            this.Size = new System.Drawing.Size(203, 122);
            this.ResumeLayout(false);
        }
    }
}
