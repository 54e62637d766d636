/*
 * A window that rotates advertising images in a stretched picture box and opens the current
 * image's link when clicked. On load it starts a worker thread that downloads a list, then each
 * listed image, into two parallel lists where images[i] belongs to urls[i]. A UI timer shows one
 * pair every three seconds and stores the link in the picture box's Tag, which the click handler
 * reads. If no image has arrived when the timer fires, a bundled image with a fallback link is
 * shown instead. The list fetched depends on the language in the settings object passed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace EdidTool
{
    public class Banner : Form
    {
        /// <summary>
        /// Index of the pair the next tick shows; wraps back to 0 after the last one.
        /// </summary>
        private int currentImageIndex;
        /// <summary>
        /// Filled by the worker thread and read by the timer, each under a lock on images. An entry
        /// is added only together with its link in urls, so the two lists keep the same order.
        /// </summary>
        private List<Image> images = new List<Image>();
        private List<string> urls = new List<string>();
        /// <summary>
        /// Bundled fallback image shown when no download has succeeded.
        /// </summary>
        Image local_image = Properties.Resources.Local;
        bool is_run = true;

        Thread thread;
        /// <summary>
        /// Must not be null before the form loads, because get_ads reads cfg.Lang outside its try
        /// block.
        /// </summary>
        CfgFileSettins cfg;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        private PictureBox pictureBox1;

        public Banner( CfgFileSettins cfg )
        {
            InitializeComponent();

            this.cfg = cfg;
        }

        /// <summary>
        /// Lang 0 selects the first list address and any other value the second. Both lists are
        /// cleared before the fetch. Each non-empty line is then read as an image address and a
        /// link separated by '|', and it is kept only if it splits into exactly two parts and its
        /// image downloads. Example: "x.png|y" adds one pair, while "x|y|z" or a line without '|'
        /// is skipped. Failures are logged and leave the lists as far as they got.
        /// </summary>
        private void get_ads()
        {
            string uri = "";
            if (cfg.Lang == 0)
            {
                uri = "https://www.brivato.com/ad_cn.txt";
            }
            else
            {
                uri = "https://www.brivato.com/ad_en.txt";
            }

            lock (images)
            {
                images.Clear();
                urls.Clear();
            }

            try
            {
                var result = HttpUtils.HttpGet(uri, "", 10000);
                // An empty or null reply ends the fetch with empty lists, so the timer falls back
                // to the bundled image.
                if (string.IsNullOrEmpty(result))
                {
                    LogHelper.Instance.Write("获取广告配置失败：内容为空");
                    return;
                }

                // 按行分割，每行格式：图片URL|跳转URL
                var lines = result.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    
                    var parts = line.Split('|');
                    if (parts.Length == 2)
                    {
                        string imageUrl = parts[0].Trim();
                        string linkUrl = parts[1].Trim();
                        
                        // 从URL下载图片
                        try
                        {
                            // DownloadImageFromUrl already catches its own errors and returns
                            // null, so a failed image is skipped by the null check rather than by
                            // this catch.
                            Image img = DownloadImageFromUrl(imageUrl);
                            if (img != null)
                            {
                                lock (images)
                                {
                                    images.Add(img);
                                    urls.Add(linkUrl);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Instance.Write("下载广告图片失败：" + imageUrl + " - " + ex.Message);
                        }
                    }
                }

                LogHelper.Instance.Write($"成功加载 {images.Count} 个广告");
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("获取广告失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Reads the whole response into memory and rewinds to the start so decoding begins at the
        /// first byte. The memory stream stays open, as the image reads from it while it lives. The
        /// request uses a 10 second timeout, and any network or decoding failure is logged and
        /// returns null.
        /// </summary>
        private Image DownloadImageFromUrl(string imageUrl)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(imageUrl);
                request.Method = "GET";
                request.Timeout = 10000;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    MemoryStream ms = new MemoryStream();
                    stream.CopyTo(ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    return Image.FromStream(ms);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("下载图片异常：" + imageUrl + " - " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Lets other code open the current link exactly as a click on the picture would.
        /// </summary>
        public void click()
        {
            this.PictureBox1_Click(null, null);
        }



        private void Banner_Shown(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Does nothing until at least one image is in the list. The link comes from the picture
        /// box Tag set by Timer1_Tick, and only absolute http or https addresses are opened through
        /// the shell. Anything else, and any error from starting the process, is silently ignored.
        /// </summary>
        public void PictureBox1_Click(object sender, EventArgs e)
        {
            if (images.Count == 0)
            {
                return;
            }

            try
            {
                string link = pictureBox1.Tag?.ToString();
                if (Uri.TryCreate(link, UriKind.Absolute, out Uri linkUri) && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
                }
            }
            catch
            {

            }
        }



        private void darkLight_MouseEnter(object sender, EventArgs e)
        {

        }

        private void darkLight_MouseLeave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs every 3000 ms on the UI thread. With an empty list it adds the bundled image, plus
        /// the fallback link only if urls is also empty. It then shows the pair at
        /// currentImageIndex and advances the index, wrapping after the last: with three images,
        /// index 2 shows the third and the next tick starts again at 0.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            lock (images)
            {
                //获取广告。
                if (images.Count == 0)
                {
                    images.Add(local_image);
                    if (urls.Count == 0)
                    {
                        urls.Add("https://www.torroza.cn");
                    }
                }

                //防止出错。
                if (currentImageIndex >= images.Count)
                {
                    // Reached when the worker has cleared and refilled the lists with fewer entries
                    // than the index had reached.
                    currentImageIndex = 0;
                }

                // If the link is missing or the image is null, the previous picture stays on screen,
                // but the index still advances below.
                if (currentImageIndex < images.Count && currentImageIndex < urls.Count && images[currentImageIndex] != null)
                {
                    pictureBox1.Tag = urls[currentImageIndex];
                    pictureBox1.Image = images[currentImageIndex];
                }
                if (currentImageIndex == images.Count - 1)
                {
                    currentImageIndex = 0;
                }
                else
                    currentImageIndex++;
            }
        }

        /// <summary>
        /// The fetch starts before the timer, but the first tick still comes only after three
        /// seconds, so the picture box is empty until then.
        /// </summary>
        private void Banner_Load(object sender, EventArgs e)
        {
            pictureBox1.Click += PictureBox1_Click;

            //启动线程获取广告。
            start_get_ads();

            //3秒换一张图片。
            timer1.Interval = 3000;
            timer1.Tick += Timer1_Tick;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Tries to stop a previous worker, ignoring any error from doing so, and always starts a
        /// new one that runs get_ads.
        /// </summary>
        public void start_get_ads()
        {
            //简单粗暴。
            if (thread != null)
            {
                try
                {
                    thread?.Abort();
                }
                catch
                {

                }
            }

            thread = new Thread(work);
            thread.Start();
        }

        private void work()
        {
            this.get_ads();
        }




        /// <summary>
        /// Clears the running flag and tries to stop the worker; errors are ignored so closing goes
        /// on.
        /// </summary>
        private void Banner_FormClosing(object sender, FormClosingEventArgs e)
        {
            is_run = false;

            try
            {
                thread?.Abort();
            }
            catch
            {

            }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Banner));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(800, 450);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // Banner
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Banner";
            this.Text = "Banner";
            this.FormClosing += new FormClosingEventHandler(this.Banner_FormClosing);
            this.Load += new EventHandler(this.Banner_Load);
            this.Shown += new EventHandler(this.Banner_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
