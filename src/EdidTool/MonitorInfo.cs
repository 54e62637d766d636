/*
 * Identify popup for one monitor: a borderless, top-most window centred on the given point that
 * shows the slot number large with the resolution under it, and closes itself after three
 * seconds. StartThread runs it on a background thread with its own message loop, so it neither
 * blocks the main window nor keeps the program alive.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace EdidTool
{
    public class MonitorInfo : Form
    {
        private Label labelTag;
        private Label labelResolution;
        private System.Windows.Forms.Timer closeTimer;

        public MonitorInfo(string tag, string resolution, Point centre, CfgFileSettins cfg)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.Black;
            this.Size = new Size(320, 220);
            this.Location = new Point(centre.X - this.Width / 2, centre.Y - this.Height / 2);

            labelTag = new Label();
            labelTag.Dock = DockStyle.Fill;
            labelTag.Font = new Font("Microsoft YaHei UI", 80F, FontStyle.Bold);
            labelTag.ForeColor = Color.White;
            labelTag.TextAlign = ContentAlignment.MiddleCenter;
            labelTag.Text = tag;

            labelResolution = new Label();
            labelResolution.Dock = DockStyle.Bottom;
            labelResolution.Height = 44;
            labelResolution.Font = new Font("Microsoft YaHei UI", 16F);
            labelResolution.ForeColor = Color.White;
            labelResolution.TextAlign = ContentAlignment.MiddleCenter;
            labelResolution.Text = (cfg.Lang == 0 ? "分辨率：" : "Resolution: ") + resolution;

            this.Controls.Add(labelTag);
            this.Controls.Add(labelResolution);
            this.Load += MonitorInfo_Load;
        }

        private void MonitorInfo_Load(object sender, EventArgs e)
        {
            // Started here, on the popup's own thread, whose message loop delivers its ticks.
            closeTimer = new System.Windows.Forms.Timer();
            closeTimer.Interval = 3000;
            closeTimer.Tick += (s, ev) =>
            {
                closeTimer.Stop();
                this.Close();
            };
            closeTimer.Start();
        }

        public void StartThread()
        {
            Thread thread = new Thread(() => Application.Run(this));
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
