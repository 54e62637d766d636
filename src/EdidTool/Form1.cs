/*
 * Drives the main window of a tool that shows each monitor on a chosen NVIDIA GPU as a slot
 * control and locks or unlocks its EDID. On load it settles activation (a verified local key, a
 * saved online key, or the trial), embeds the banner, initialises NvAPIWrapper, fills the GPU
 * combo and builds the slots through update, which calls search to map Windows screens to the
 * GPU's display devices. Two background workers then run until the form closes: one polls the
 * native lock status every 500 ms, the other rebuilds all slots every 30 s, and both marshal onto
 * the UI thread. The slot list, the displays array and the combo's selected index are shared by
 * every lock, unlock and identify handler, while a countdown label and a heartbeat timer carry the
 * one-hour trial.
 */
using System.ComponentModel;
using System.Diagnostics;
using DalsaVio;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NvAPIWrapper.GPU;

namespace EdidTool
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Public and static, so code outside this form can read or change it. Form1_Load, the
        /// timers and ShowActivationWindow re-read it each time instead of caching it, so a change
        /// made while a modal dialog is open takes effect as soon as that dialog closes.
        /// </summary>
        public static bool IsActivated = false; // 静态变量，标识是否已激活
        /// <summary>
        /// Filled by CheckAndLoadLicense only when the licence text contains no hyphen; Form1_Load
        /// then awaits the online check with it. It stays null for a missing file, an empty file or
        /// a hyphenated key.
        /// </summary>
        private string _savedNetworkLicenseKey = null; // 保存网络卡密（用于稍后在线验证）
        private PhysicalGPU gpu;
        /// <summary>
        /// Display devices of the GPU selected in comboBox, refilled by every search. Each slot
        /// keeps an index into this array (DisportIndex), so the array and the slot list must both
        /// come from the same search call.
        /// </summary>
        private NvAPIWrapper.Display.DisplayDevice[] displays;
        /// <summary>
        /// One slot control per possible monitor, rebuilt by update. A slot's position in this list
        /// equals the integer stored in its two buttons' Tag, which is how the click handlers find
        /// their slot.
        /// </summary>
        private List<disport> userControlsList;
        /// <summary>
        /// Loaded in Form1_Load; Lang 0 selects Chinese text everywhere, and any other value
        /// selects English.
        /// </summary>
        private CfgFileSettins cfg;
        private Lockdata lockdata;
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set when the form closes; both worker loops test it before each pass.
        /// </summary>
        private bool is_cancel;
        /// <summary>
        /// Its SelectedIndex chooses which entry of gpus search, set_edid and the GPU name checks
        /// use.
        /// </summary>
        private Sunny.UI.UIComboBox comboBox;
        private PhysicalGPU[] gpus;
        /// <summary>
        /// Created in the constructor, then re-added to panel8 with fresh text and position on
        /// every update.
        /// </summary>
        private Sunny.UI.UIButton alllock_btn;
        private Sunny.UI.UIButton allunlock_btn;
        private Process exeProcess;
        /// <summary>
        /// True between a mouse-down and mouse-up on the title strip or logo; dragCursorPoint and
        /// dragFormPoint hold the cursor and form positions in screen coordinates captured at
        /// mouse-down.
        /// </summary>
        private bool dragging;
        private Point dragCursorPoint;
        private Point dragFormPoint;
        private BackgroundWorker freshBackgroundWorker;
        private Banner banner;
        private System.Windows.Forms.Timer trialHeartbeatTimer;
        private Label labelTrialCountdown;
        private System.Windows.Forms.Timer countdownTimer;
        /// <summary>
        /// Number of slot controls update builds, laid out as two rows of half this number; 8 gives
        /// two rows of four.
        /// </summary>
        private int display_count = 8;
        /// <summary>
        /// Full path of an executable in the Banner folder beside the application, built from
        /// Application.StartupPath when the form is constructed.
        /// </summary>
        private string ad_string = Application.StartupPath + "\\Banner\\ad.exe";

        /// <summary>
        /// The combo box and the two all-screen buttons are created here because Form1_Load
        /// attaches their handlers and update places them; the FormClosed hook is what stops the
        /// workers and timers when the window closes.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            //设置屏幕控件
            userControlsList = new List<disport>();
            this.FormClosed += Form1_FormClosed;
            //comboBox初始化
            comboBox = new Sunny.UI.UIComboBox();

            //按钮初始化
            alllock_btn = new Sunny.UI.UIButton(); 
            allunlock_btn = new Sunny.UI.UIButton(); 

        }


        /// <summary>
        /// Moves the form by how far the cursor has travelled since mouse-down, using screen
        /// coordinates so it doesn't matter whether the logo or the title panel raised the event.
        /// Example: pressing at cursor (500, 20) with the form at (100, 100) and moving to (530,
        /// 60) gives a difference of (30, 40) and puts the form at (130, 140).
        /// </summary>
        private void Panel2_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                Point dif = Point.Subtract(Cursor.Position, new Size(dragCursorPoint));
                this.Location = Point.Add(dragFormPoint, new Size(dif));
            }
        }

        private void Panel2_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }

        /// <summary>
        /// Shared by pictureBox1 and panel_move, so dragging either one moves the window.
        /// </summary>
        private void Panel2_MouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;
            dragCursorPoint = Cursor.Position;
            dragFormPoint = this.Location;
        }

        /// <summary>
        /// 尝试使用网络卡密自动登录
        /// </summary>
        private async System.Threading.Tasks.Task<bool> TryNetworkAutoLogin(string kaName)
        {
            // 调用FormAuth中的验证逻辑
            return await FormAuth.TryNetworkAutoLoginStatic(kaName);
        }

        /// <summary>
        /// 检查并读取license.txt授权文件
        /// 区分：不包含-的是网络卡密（阻塞式在线验证），包含-的是本地授权码（直接DLL验证）
        /// </summary>
        private bool CheckAndLoadLicense()
        {
            // Every path returns false unless a hyphenated key passes local verification. Any
            // exception from reading the file, the native call or verification is logged and also
            // gives false, so startup falls back to the saved online key or the trial check.
            try
            {
                // A relative path, so the file is looked up in the process's current working
                // directory, which need not be the application folder.
                string licensePath = "license.txt";
                
                if (!System.IO.File.Exists(licensePath))
                {
                    LogHelper.Instance.Write("未发现授权文件");
                    return false;
                }

                LogHelper.Instance.Write("发现授权文件: " + licensePath);
                // Trimming strips surrounding whitespace and line breaks, so a key saved with a
                // trailing newline is verified as typed; a file holding only whitespace becomes
                // empty and is rejected below.
                string licenseKey = System.IO.File.ReadAllText(licensePath).Trim();
                
                if (string.IsNullOrEmpty(licenseKey))
                {
                    LogHelper.Instance.Write("授权文件为空");
                    return false;
                }

                LogHelper.Instance.Write($"读取到授权信息，长度: {licenseKey.Length}");

                // 判断：包含-的是本地授权码，不包含-的是网络卡密
                if (licenseKey.Contains("-"))
                {
                    // ========== 本地授权码模式：使用DLL直接验证 ==========
                    LogHelper.Instance.Write("检测到本地授权码（包含-），开始验证...");

                    // 获取机器码
                    IntPtr codePtr = Native.get_code();
                    // Native.get_code returns an unmanaged ANSI string pointer that is converted
                    // here; if the conversion throws, the check ends with false before
                    // verification runs.
                    string machineCode = "";
                    try
                    {
                        machineCode = Marshal.PtrToStringAnsi(codePtr);
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.Instance.Write("获取机器码失败：" + ex.Message);
                        return false;
                    }

                    // 调用DLL验证
                    bool verifyResult = FormAuth.VerifyLocalLicenseKey(licenseKey, machineCode);

                    // The local path decides activation entirely inside this method; no network
                    // call is made for hyphenated keys.
                    if (verifyResult)
                    {
                        LogHelper.Instance.Write("本地授权码验证成功 ✓");
                        return true;
                    }
                    else
                    {
                        LogHelper.Instance.Write("本地授权码验证失败 ✗");
                        return false;
                    }
                }
                else
                {
                    // ========== 网络卡密模式：需要在线验证 ==========
                    LogHelper.Instance.Write("检测到网络卡密（不包含-），需要在线API验证");
                    // 保存网络卡密，稍后在Form1_Load中进行阻塞式在线验证
                    _savedNetworkLicenseKey = licenseKey;
                    // Returns false although a key was found: the key is only stored, and
                    // Form1_Load sees _savedNetworkLicenseKey and performs the online check
                    // itself.
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance.Write("检查授权文件异常: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Shutdown steps: is_cancel and CancelAsync end the worker loops at their next check (a
        /// loop may still be inside a Sleep of up to 30 s), both timers are stopped, disposed and
        /// nulled so the null checks elsewhere see them gone, the embedded banner is closed, and
        /// the log helper is disposed last.
        /// </summary>
        private void Form1_FormClosed(object? sender, FormClosedEventArgs e)
        {
            is_cancel = true;
            backgroundWorker?.CancelAsync();
            freshBackgroundWorker?.CancelAsync();

            if (trialHeartbeatTimer != null)
            {
                trialHeartbeatTimer.Stop();
                trialHeartbeatTimer.Dispose();
                trialHeartbeatTimer = null;
            }

            if (countdownTimer != null)
            {
                countdownTimer.Stop();
                countdownTimer.Dispose();
                countdownTimer = null;
            }

            try
            {
                // Any error from closing the banner is swallowed so the log helper below is still
                // disposed.
                banner?.Close();
            }
            catch
            {
            }

            LogHelper.Instance.dispose();
        }

        /// <summary>
        /// Centres ctr inside its parent on each axis whose flag is true and keeps the current
        /// coordinate on the other. Integer division rounds down: a parent width of 1622 and a
        /// control width of 222 give a left of 700. ctr must already have a parent; the method
        /// always returns true.
        /// </summary>
        public static bool CenterCtr(Control ctr, bool isLR, bool isUD)
        {
            var ctrPrt = ctr.Parent;
            int l = isLR ? (ctrPrt.Width - ctr.Width) / 2 : ctr.Location.X;
            int t = isUD ? (ctrPrt.Height - ctr.Height) / 2 : ctr.Location.Y;
            ctr.Location = new Point(l, t);
            return true;
        }
        /// <summary>
        /// Startup runs in a fixed order: hook the drag and button handlers, load settings, decide
        /// activation, enforce the trial, embed the banner, enumerate GPUs, build the slots, start
        /// both workers, then create the countdown and heartbeat. Because the handler is async,
        /// awaiting the online key check returns to the message loop and the remaining steps run
        /// when it completes.
        /// </summary>
        private async void Form1_Load(object sender, EventArgs e)
        {
            CenterCtr(pictureBox1, true, true);

            // The logo and the title panel share the same three drag handlers.
            pictureBox1.MouseDown += new MouseEventHandler(this.Panel2_MouseDown!);
            pictureBox1.MouseUp += new MouseEventHandler(this.Panel2_MouseUp!);
            pictureBox1.MouseMove += new MouseEventHandler(this.Panel2_MouseMove!);
            panel_move.MouseDown += new MouseEventHandler(this.Panel2_MouseDown!);
            panel_move.MouseUp += new MouseEventHandler(this.Panel2_MouseUp!);
            panel_move.MouseMove += new MouseEventHandler(this.Panel2_MouseMove!);
            // Attached once here; update only re-adds the buttons to panel8 and never re-attaches,
            // so each click fires its handler once.
            alllock_btn.Click += Alllock_btn_Click;
            allunlock_btn.Click += Allunlock_btn_Click;

            //读取配置
            cfg = CfgFileSettinsUtils.getCfg();
            // A missing settings result falls back to defaults with Lang 0, so cfg is never null
            // from here on; every later cfg.Lang read depends on this.
            if (cfg == null)
            {
                cfg = new CfgFileSettins();
                cfg.Lang = 0;
            }

            // 启动时立即检查license.txt授权文件（DLL验证）
            LogHelper.Instance.Write("开始启动授权检查...");
            
            // Three outcomes: a verified hyphenated key activates at once, an unhyphenated key
            // saved by CheckAndLoadLicense is checked online, and otherwise the program stays
            // unactivated and goes on to the trial check.
            if (CheckAndLoadLicense())
            {
                IsActivated = true;
                LogHelper.Instance.Write("本地授权码验证成功（DLL），设置IsActivated=true");
            }
            else if (!string.IsNullOrEmpty(_savedNetworkLicenseKey))
            {
                // 网络卡密需要在线验证，阻塞式
                LogHelper.Instance.Write("发现网络卡密，尝试在线验证登录...");
                
                if (await TryNetworkAutoLogin(_savedNetworkLicenseKey))
                {
                    IsActivated = true;
                    LogHelper.Instance.Write("网络卡密在线验证成功，设置IsActivated=true");
                }
                else
                {
                    LogHelper.Instance.Write("网络卡密在线验证失败");
                    IsActivated = false;
                }
            }
            else
            {
                LogHelper.Instance.Write("未发现任何授权信息（无license.txt文件）");
                IsActivated = false;
            }

            // 检查试用期
            if (!IsActivated)
            {
                LogHelper.Instance.Write("未激活，检查试用期...");
                // When CheckTrialPeriod reports false, the licence dialog is shown modally and any
                // result other than OK ends the program. An OK result continues without re-testing
                // IsActivated here; its value at that moment decides below whether the heartbeat
                // starts.
                if (FormAuth.CheckTrialPeriod(cfg, false))
                {
                    LogHelper.Instance.Write("在试用期内，允许继续运行");
                }
                else
                {
                    LogHelper.Instance.Write("试用期已过且未激活，显示授权窗口");
                    FormAuth wnd = new FormAuth(cfg, true, false);
                    if (wnd.ShowDialog() != DialogResult.OK)
                    {
                        LogHelper.Instance.Write("用户关闭授权窗口，强制退出程序");
                        if (cfg.Lang == 0)
                            MessageBox.Show("试用期已过，必须完成授权才能使用程序！\n程序即将退出。", "未授权", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        else
                            MessageBox.Show("Trial period expired. Authorization is required!\nThe program will now exit.", "Unauthorized", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Application.Exit is followed by return so none of the GPU, worker or
                        // timer setup below runs during shutdown.
                        Application.Exit();
                        return;
                    }
                }
            }
            
            LogHelper.Instance.Write($"启动授权检查完成，IsActivated={IsActivated}");

            LogHelper.Instance.Write("...1");
            // The banner is a form hosted as a child control: it is made non-top-level before
            // being added to panel3, docked to fill it, and panel3 clicks are forwarded to
            // banner.click.
            banner = new Banner(cfg);
            banner.FormBorderStyle = FormBorderStyle.None;
            banner.TopLevel = false;
            panel3.Controls.Add(banner);
            panel3.Click += Panel3_Click;
            banner.Dock = DockStyle.Fill;
            banner.Show();

            display_count = 8;
            LogHelper.Instance.Write("...2");
            // A failure to initialise or enumerate only logs and leaves gpus null, in which case
            // search returns at once and the slots keep the state update gave them.
            try
            {
                NvAPIWrapper.NVIDIA.Initialize();
                gpus = NvAPIWrapper.GPU.PhysicalGPU.GetPhysicalGPUs();
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("NVIDIA初始化失败：" + ex.Message);
            }

            if (gpus != null)
            {
                for (int i = 0; i < gpus.Length; i++)
                {
                    comboBox.Items.Add(gpus[i].FullName);
                }
            }

            LogHelper.Instance.Write("...22");
            // The handler is attached before SelectedIndex is set, so setting it to 0 already runs
            // update once; the combo is then docked into panel4 and update runs again below with
            // the combo on screen.
            comboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
            comboBox.SelectedIndex = 0;
            comboBox.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
            comboBox.Dock = DockStyle.Left;
            comboBox.Width = 230;

            panel4.Controls.Add(comboBox);
            LogHelper.Instance.Write("...221");
            update();
            LogHelper.Instance.Write("...222");

            //这里要创建一个线程去检测状态
            backgroundWorker = new BackgroundWorker();

            // 设置工作脱机线程能报送进度
            backgroundWorker.WorkerReportsProgress = true;

            // 设置工作线程能被撤销
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerAsync();
            LogHelper.Instance.Write("...3");
            // Second worker, which rebuilds the slot grid every 30 s; its loop tests the status
            // poller's CancellationPending and is_cancel, both set in Form1_FormClosed.
            freshBackgroundWorker = new BackgroundWorker();
            // 设置工作脱机线程能报送进度
            freshBackgroundWorker.WorkerReportsProgress = true;
            // 设置工作线程能被撤销
            freshBackgroundWorker.WorkerSupportsCancellation = true;
            freshBackgroundWorker.DoWork += FreshBackgroundWorker_DoWork;
            freshBackgroundWorker.RunWorkerAsync();
            LogHelper.Instance.Write("...4");
            
            // 初始化试用期倒计时显示
            InitializeTrialCountdownLabel();
            
            // 如果未激活，启动试用期心跳检测
            if (!IsActivated)
            {
                LogHelper.Instance.Write($"未授权状态(IsActivated={IsActivated})，启动试用期心跳检测");
                // The heartbeat, not the countdown, is what ends the program when the trial runs
                // out, so it is started only while unactivated.
                StartTrialHeartbeat();
            }
            else
            {
                LogHelper.Instance.Write($"已授权状态(IsActivated={IsActivated})，跳过心跳检测");
            }
        }

        private void Panel3_Click(object? sender, EventArgs e)
        {
            // Clicks on the banner's panel are passed on to the banner.
            banner.click();
        }

        /// <summary>
        /// 初始化试用期倒计时标签
        /// </summary>
        private void InitializeTrialCountdownLabel()
        {
            // Builds a 280×32 label at (10, 5) directly on the form rather than on a panel and
            // brings it to the front so it sits above the docked panels. A Tag of "activated" is
            // the flag that the hover handlers and LabelTrialCountdown_Click test to ignore input.
            try
            {
                labelTrialCountdown = new Label();
                labelTrialCountdown.AutoSize = false;
                labelTrialCountdown.Size = new Size(280, 32);
                labelTrialCountdown.Location = new Point(10, 5);
                labelTrialCountdown.BackColor = Color.FromArgb(255, 255, 200); // 浅黄色背景
                labelTrialCountdown.ForeColor = Color.FromArgb(220, 20, 60);   // 深红色字体
                labelTrialCountdown.Font = new Font("Microsoft YaHei UI", 9.5F, FontStyle.Bold);
                labelTrialCountdown.TextAlign = ContentAlignment.MiddleCenter;
                labelTrialCountdown.Cursor = Cursors.Hand;
                labelTrialCountdown.BorderStyle = BorderStyle.FixedSingle;
                labelTrialCountdown.Text = cfg.Lang == 0 ? "加载中..." : "Loading...";
                
                // 在设置Tag和Click之前注册事件，确保点击可用
                labelTrialCountdown.Click += LabelTrialCountdown_Click;
                // Hover colouring runs only while the label is not tagged as activated; MouseLeave
                // puts back the same pale yellow used at creation.
                labelTrialCountdown.MouseEnter += (s, e) => 
                { 
                    // 已授权时不改变颜色
                    if (labelTrialCountdown.Tag?.ToString() == "activated")
                        return;
                    labelTrialCountdown.BackColor = Color.FromArgb(255, 250, 150); // 深一点的黄色
                };
                labelTrialCountdown.MouseLeave += (s, e) => 
                { 
                    // 已授权时不改变颜色
                    if (labelTrialCountdown.Tag?.ToString() == "activated")
                        return;
                    labelTrialCountdown.BackColor = Color.FromArgb(255, 255, 200); // 恢复浅黄色
                };
                
                // 添加到窗体
                this.Controls.Add(labelTrialCountdown);
                labelTrialCountdown.BringToFront();
                
                // Already activated at startup: show the green state and create no countdown timer
                // at all.
                if (IsActivated)
                {
                    // 已激活：直接显示永久激活，不启动Timer
                    LogHelper.Instance.Write($"初始化倒计时标签时检测到已激活(IsActivated={IsActivated})，直接显示永久激活");
                    labelTrialCountdown.Text = cfg.Lang == 0 ? "永久激活" : "Permanently Activated";
                    labelTrialCountdown.BackColor = Color.FromArgb(144, 238, 144);
                    labelTrialCountdown.ForeColor = Color.FromArgb(0, 100, 0);
                    labelTrialCountdown.Cursor = Cursors.Default;
                    labelTrialCountdown.Tag = "activated"; // 标记为已激活
                }
                else
                {
                    // 未激活：启动倒计时Timer
                    LogHelper.Instance.Write($"初始化倒计时标签时检测到未激活(IsActivated={IsActivated})，启动倒计时Timer");
                    // The first update runs immediately so the loading text isn't shown for a full
                    // second before the first tick.
                    UpdateTrialCountdown();
                    countdownTimer = new System.Windows.Forms.Timer();
                    // A one-second interval matches the seconds shown in the label.
                    countdownTimer.Interval = 1000; // 每1秒更新实时剩余时间
                    countdownTimer.Tick += CountdownTimer_Tick;
                    countdownTimer.Start();
                }
                
                LogHelper.Instance.Write("试用期倒计时显示已初始化");
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("初始化倒计时显示失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 倒计时Timer的Tick事件
        /// </summary>
        private void CountdownTimer_Tick(object? sender, EventArgs e)
        {
            UpdateTrialCountdown();
        }

        /// <summary>
        /// 更新试用期倒计时显示
        /// </summary>
        private void UpdateTrialCountdown()
        {
            // Derives the remaining trial time from the first-run time stored through
            // RegistryTrialHelper. It only changes the label and never stops the program; ending
            // the program on expiry is left to TrialHeartbeatTimer_Tick.
            try
            {
                // 如果已激活，不应该启动或更新倒计时
                if (IsActivated)
                {
                    // The activated branch also runs from the countdown timer's own Tick, so
                    // disposing countdownTimer below is how the timer stops itself once activation
                    // happens.
                    if (labelTrialCountdown != null)
                    {
                        labelTrialCountdown.Visible = true;
                        labelTrialCountdown.Text = cfg.Lang == 0 ? "永久激活" : "Permanently Activated";
                        labelTrialCountdown.BackColor = Color.FromArgb(144, 238, 144); // 浅绿色
                        labelTrialCountdown.ForeColor = Color.FromArgb(0, 100, 0);     // 深绿色
                        labelTrialCountdown.Cursor = Cursors.Default;
                        // 禁用点击和悬停效果
                        labelTrialCountdown.Tag = "activated"; // 标记为已激活
                    }
                    // 停止倒计时Timer
                    if (countdownTimer != null)
                    {
                        countdownTimer.Stop();
                        countdownTimer.Dispose();
                        countdownTimer = null;
                    }
                    return;
                }
                
                string firstRunTimeStr = RegistryTrialHelper.GetFirstRunTime();
                // No stored first-run time: the label reports an unactivated trial and no
                // countdown is computed.
                if (string.IsNullOrEmpty(firstRunTimeStr))
                {
                    if (labelTrialCountdown != null)
                    {
                        labelTrialCountdown.Text = cfg.Lang == 0 ? "试用版 - 未激活" : "Trial - Not Activated";
                    }
                    return;
                }

                DateTime firstRunTime;
                // An unparsable value returns silently, leaving whatever text the label last
                // showed.
                if (!DateTime.TryParse(firstRunTimeStr, out firstRunTime))
                {
                    return;
                }

                TimeSpan elapsed = DateTime.Now - firstRunTime;
                // The trial is fixed at 60 minutes from the first run, measured against the local
                // clock through DateTime.Now.
                double remainingMinutes = 60 - elapsed.TotalMinutes;

                if (remainingMinutes > 0)
                {
                    // 计算剩余时间（小时、分、秒）
                    int hours = (int)(remainingMinutes / 60);
                    int minutes = (int)(remainingMinutes % 60);
                    int seconds = (int)((remainingMinutes * 60) % 60);
                    
                    string timeText;
                    
                    if (cfg.Lang == 0)
                    {
                        if (hours > 0)
                            timeText = $"试用剩余: {hours:D2}:{minutes:D2}:{seconds:D2} (点击开通)";
                        else
                            timeText = $"试用剩余: {minutes:D2}:{seconds:D2} (点击开通)";
                    }
                    else
                    {
                        if (hours > 0)
                            timeText = $"Trial: {hours:D2}:{minutes:D2}:{seconds:D2} (Click)";
                        else
                            timeText = $"Trial: {minutes:D2}:{seconds:D2} (Click)";
                    }
                    if (labelTrialCountdown != null)
                    {
                        labelTrialCountdown.Text = timeText;
                        
                        // 剩余少于5分钟时显示紧急提示
                        if (remainingMinutes < 5)
                        {
                            labelTrialCountdown.BackColor = Color.FromArgb(255, 200, 200); // 浅红色
                            labelTrialCountdown.ForeColor = Color.Red;                      // 纯红色
                        }
                    }
                }
                else
                {
                    // 试用期已过
                    if (labelTrialCountdown != null)
                    {
                        // Expired: the label asks for activation, but the program keeps running
                        // until the heartbeat acts.
                        labelTrialCountdown.Text = cfg.Lang == 0 ? "试用已到期 - 点击激活" : "Trial Expired - Click";
                        labelTrialCountdown.BackColor = Color.FromArgb(255, 150, 150); // 红色背景
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("更新倒计时显示失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 倒计时标签被点击
        /// </summary>
        private void LabelTrialCountdown_Click(object sender, EventArgs e)
        {
            try
            {
                // 如果已永久激活，不允许再点击
                if (labelTrialCountdown != null && labelTrialCountdown.Tag?.ToString() == "activated")
                {
                    LogHelper.Instance.Write("已永久激活，忽略点击");
                    return;
                }
                
                LogHelper.Instance.Write("用户点击倒计时，直接打开授权窗口");
                ShowActivationWindow();
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("打开授权窗口失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 显示激活窗口
        /// </summary>
        private void ShowActivationWindow()
        {
            // Opens the licence dialog modally and reads IsActivated only after it closes. OK with
            // activation stops both timers and turns the label green, Refresh repainting it at
            // once; OK without activation only refreshes the countdown; any other result changes
            // nothing and the trial carries on.
            try
            {
                LogHelper.Instance.Write("打开授权窗口");
                DialogResult result = new FormAuth(cfg, true, false).ShowDialog();
                LogHelper.Instance.Write($"授权窗口关闭，result={result}, IsActivated={IsActivated}");
                
                if (result == DialogResult.OK)
                {
                    // 激活成功后，强制更新界面显示为永久激活
                    if (IsActivated)
                    {
                        LogHelper.Instance.Write("用户主动激活成功，强制更新界面为永久激活");
                        
                        // 停止倒计时和心跳
                        if (countdownTimer != null)
                        {
                            countdownTimer.Stop();
                            countdownTimer.Dispose();
                            countdownTimer = null;
                            LogHelper.Instance.Write("已停止倒计时Timer");
                        }
                        
                        if (trialHeartbeatTimer != null)
                        {
                            trialHeartbeatTimer.Stop();
                            trialHeartbeatTimer.Dispose();
                            trialHeartbeatTimer = null;
                            LogHelper.Instance.Write("已停止心跳检测Timer");
                        }
                        
                        // 强制更新Label为永久激活状态
                        if (labelTrialCountdown != null)
                        {
                            labelTrialCountdown.Text = cfg.Lang == 0 ? "永久激活" : "Permanently Activated";
                            labelTrialCountdown.BackColor = Color.FromArgb(144, 238, 144); // 浅绿色
                            labelTrialCountdown.ForeColor = Color.FromArgb(0, 100, 0);     // 深绿色
                            labelTrialCountdown.Cursor = Cursors.Default;
                            // The Tag blocks later hover colour changes and keeps clicks from
                            // reopening the dialog.
                            labelTrialCountdown.Tag = "activated"; // 标记为已激活，阻止后续修改
                            // 强制重绘
                            labelTrialCountdown.Refresh();
                            LogHelper.Instance.Write("已更新Label显示为永久激活");
                        }
                    }
                    else
                    {
                        // 授权窗口返回但仍未激活：更新倒计时显示
                        LogHelper.Instance.Write("未激活，更新倒计时显示");
                        UpdateTrialCountdown();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("打开授权窗口失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 启动试用期心跳检测定时器
        /// </summary>
        private void StartTrialHeartbeat()
        {
            try
            {
                // With a 30-second interval an expired trial is acted on up to 30 s after the
                // countdown label already shows expiry.
                trialHeartbeatTimer = new System.Windows.Forms.Timer();
                trialHeartbeatTimer.Interval = 30000; // 每30秒检测一次试用期状态
                trialHeartbeatTimer.Tick += TrialHeartbeatTimer_Tick;
                trialHeartbeatTimer.Start();
                LogHelper.Instance.Write("试用期心跳检测已启动");
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("启动试用期心跳检测失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 试用期心跳检测Tick事件
        /// </summary>
        private void TrialHeartbeatTimer_Tick(object? sender, EventArgs e)
        {
            // Each tick stops the heartbeat if activated; otherwise it asks CheckTrialPeriod and,
            // when that reports false, stops the heartbeat before opening the modal dialog, so a
            // later tick can't open a second dialog while the first is still showing.
            try
            {
                // 如果已激活，停止心跳检测
                if (IsActivated)
                {
                    if (trialHeartbeatTimer != null)
                    {
                        trialHeartbeatTimer.Stop();
                        trialHeartbeatTimer.Dispose();
                        trialHeartbeatTimer = null;
                    }
                    LogHelper.Instance.Write("已授权，停止试用期心跳检测");
                    return;
                }
                
                // 检查试用期是否已结束
                if (!FormAuth.CheckTrialPeriod(cfg, false))
                {
                    // 试用期已结束，强制跳转到授权窗口
                    if (trialHeartbeatTimer != null)
                    {
                        trialHeartbeatTimer.Stop();
                        trialHeartbeatTimer.Dispose();
                        trialHeartbeatTimer = null;
                    }
                    
                    LogHelper.Instance.Write("试用期已结束，强制跳转到授权窗口");
                    // The dialog's result is ignored; only IsActivated after it closes decides
                    // whether the program continues.
                    new FormAuth(cfg, true, false).ShowDialog();
                    
                    // 授权完成后，更新倒计时显示（不再提示"试用期已到期"）
                    if (IsActivated)
                    {
                        LogHelper.Instance.Write("试用期到期后授权成功，允许继续使用");
                        // UpdateTrialCountdown sees IsActivated, turns the label green and
                        // disposes the countdown timer.
                        UpdateTrialCountdown();
                    }
                    else
                    {
                        // 授权窗口关闭但仍未激活，强制退出程序
                        LogHelper.Instance.Write("试用期已结束且未授权，强制退出程序");
                        if (cfg.Lang == 0)
                            MessageBox.Show("试用期已结束！\n\n必须输入有效的授权码才能继续使用。\n程序即将退出。", "试用期结束", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        else
                            MessageBox.Show("Trial period has ended!\n\nYou must enter a valid license key to continue.\nThe program will now exit.", "Trial Ended", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        
                        // With the heartbeat already stopped, this is the one place that ends the
                        // program when the trial runs out during use.
                        Application.Exit();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("试用期心跳检测异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Sleeps first, so the first rebuild comes 30 s after startup. Each rebuild runs update on
        /// the UI thread through Invoke, which throws away every slot and calls search again; any
        /// exception from the marshalled call, including one raised once the form is gone, is
        /// ignored and the loop goes on.
        /// </summary>
        private void FreshBackgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            while (!backgroundWorker.CancellationPending && !is_cancel)
            {
                Thread.Sleep(30000);

                try
                {
                    this.Invoke(new Action(() =>
                    {
                        update();
                    }));
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// The whole scan runs inside Invoke on the UI thread, so displays and userControlsList are
        /// never read while update is replacing them, and the worker thread itself only sleeps. For
        /// each active, available and connected display, the slot whose DisportIndex equals that
        /// display's index gets LockStatus and its button caption from getLockStatus: above 0
        /// locked, 0 unlocked, negative only logged.
        /// </summary>
        private void BackgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {

            while (!backgroundWorker.CancellationPending && !is_cancel)
            {
                // Before the first search has filled displays the pass is skipped.
                if (displays != null)
                {
                    this.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < displays.Length; i++)
                        {
                            if (displays[i].IsActive && displays[i].IsAvailable && displays[i].IsConnected)
                            {

                                for (int j = 0; j < userControlsList.Count; j++)
                                {
                                    //查找哪个用户控件显示的是这个屏幕
                                    if (userControlsList[j].DisportIndex == i)
                                    {

                                        

                                        //屏幕的状态
                                        int status = getLockStatus(displays[i].DisplayId);
                                        //编辑框的控件
                                        if (status > 0)
                                        {
                                            // LockButton_Click chooses lock or unlock from this
                                            // caption, so this poll is what keeps captions in step
                                            // with the native state every 500 ms.
                                            userControlsList[j].LockStatus = LockStatus.Lock;
                                            if (cfg.Lang == 0)
                                            {
                                                userControlsList[j].lockButton.Text = "解锁";
                                            }
                                            else
                                            {
                                                userControlsList[j].lockButton.Text = "UNLOCK";
                                            }

                                        }
                                        else if (status == 0)
                                        {
                                            userControlsList[j].LockStatus = LockStatus.Unlock;
                                            if (cfg.Lang == 0)
                                            {
                                                userControlsList[j].lockButton.Text = "锁定";
                                            }
                                            else
                                            {
                                                userControlsList[j].lockButton.Text = "LOCK";
                                            }
                                        }
                                        else
                                        {
                                            LogHelper.Instance.Write("锁定状态未知");
                                        }

                                    }
                                }
                            }
                        }
                    }));
                }
               

                // 500 ms between polls; Invoke waits for the UI thread, so a busy UI stretches the
                // gap.
                Thread.Sleep(500);
            }

        }
        /// <summary>
        /// Rebuilds everything from scratch: disposes the old slots, clears panel7 and the list,
        /// creates display_count new slots in two rows, wires their buttons with the slot's list
        /// index in Tag, applies the language, re-places the all-screen buttons and finally calls
        /// search to fill the slots.
        /// Any slot state that search doesn't re-read is lost on every call.
        /// </summary>
        private void update()
        {

            //清空自定义控件
            foreach (disport old in userControlsList) old.Dispose();
            panel7.Controls.Clear();
            int index = 0;
            userControlsList.Clear();
            for (int j = 0; j < 2; j++)
            {
                // Half of display_count per row; with 8 that is four per row.
                for (int i = 0; i < display_count / 2; i++)
                {
                    disport port = new disport();

                    // A slot is offset 89 pixels per column and 40 per row on top of the widths
                    // and heights of the slots before it: column 0 row 0 sits at (89, 40), column
                    // 1 row 0 at (178 + width, 40), column 0 row 1 at (89, 80 + height).
                    port.Location = new Point(89 * (i + 1) + port.Width * i, 40 * (j + 1) + port.Height * j);

                    //检测按钮
                    port.checkButton.Click += new EventHandler(CheckButton_Click);
                    //锁定按钮
                    port.lockButton.Click += LockButton_Click;
                    //存放索引
                    port.lockButton.Tag = index;
                    // Both buttons carry the same index, which is the slot's position in
                    // userControlsList and not a display index.
                    port.checkButton.Tag = index;
                    index++;

                    //存储控件

                    port.update_lang(cfg);

                    this.panel7.Controls.Add(port);
                    userControlsList.Add(port);

                    // Leaves the inner loop once display_count slots exist; with an even count this
                    // coincides with the end of the second row.
                    if (userControlsList.Count == display_count)
                    {
                        break;
                    }
                }

            }
            this.panel7.AutoScrollMargin = new Size(this.panel7.Width, 40);
            this.panel7.BackColor = Color.White;


            if (cfg.Lang == 0)
            {
                allunlock_btn.Text = "全部解锁";

                alllock_btn.Text = "全部锁定";
            }
            else
            {
                allunlock_btn.Text = "All UnLock";

                alllock_btn.Text = "All Lock";
            }

            // Centres the pair across the form with a 20-pixel gap. With a form width of 1622 and
            // a button width of 100, All Lock goes to x = (1622 − 220) / 2 = 701 and All UnLock to
            // 701 + 100 + 20 = 821.
            alllock_btn.Location = new Point((this.Width - (alllock_btn.Width * 2 + 20)) / 2, 10);
            allunlock_btn.Location = new Point(alllock_btn.Location.X + alllock_btn.Width + 20, 10);
            panel8.Controls.Add(alllock_btn);
            panel8.Controls.Add(allunlock_btn);



            //查找屏幕并设置
            search();
        }
        /// <summary>
        /// Only re-texts the two all-screen buttons and restarts the banner's ad fetch; slot
        /// captions change language at the next status poll and the connection text at the next
        /// update.
        /// </summary>
        private void select_lang()
        {

            //全部锁定按  
            if (cfg.Lang == 0)
            {
                allunlock_btn.Text = "全部解锁";

                alllock_btn.Text = "全部锁定";
            }
            else
            {
                allunlock_btn.Text = "All UnLock";

                alllock_btn.Text = "All Lock";
            }

            banner.start_get_ads();


        }

        /// <summary>
        /// Guards run in order before any EDID change: a slot showing the not-connected text, a
        /// slot with ScreenType 1, then the GPU name check. The lock or unlock action is then
        /// chosen from the button caption, not from LockStatus.
        /// </summary>
        private void LockButton_Click(object? sender, EventArgs e)
        {
            Sunny.UI.UIButton btn = (Sunny.UI.UIButton)sender;
            string na_resolution;
            if (cfg.Lang == 0)
            {
                na_resolution = "未连接";
            }
            else
            {
                na_resolution = "NoSignal";
            }

            // Compares with the not-connected text search writes in the current language, so these
            // strings must stay identical to the ones in search.
            if (userControlsList[(int)btn.Tag].Resolution == na_resolution)
            {

                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.Show("未连接", "提示", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Not connected", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                return;
            }

            if (userControlsList[(int)btn.Tag].ScreenType == 1)
            {
                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.Show("支持英伟达专业显卡", "提示", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Only support Nvidia ", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                return;
            }


            try
            {
                // The selected GPU is refused when the name of its first active output's GPU
                // contains the tested substring. Any exception here, such as there being no active
                // output, falls into the catch, which shows the same message and logs the error.
                if (gpus[comboBox.SelectedIndex].ActiveOutputs[0].PhysicalGPU.FullName.Contains("GeForce GTX"))
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡", true, true);
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.Show("Only support Nvidia ", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡", true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Only support Nvidia ", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }

                LogHelper.Instance.Write(ex.Message);
                return;
            }
            // A caption in neither language matches neither branch and the click does nothing.
            if (btn.Text == "锁定" || btn.Text == "LOCK")
            {

                // DisportIndex is passed because set_edid indexes displays, not the slot list.
                if (set_edid(userControlsList[(int)btn.Tag].DisportIndex, true))
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("锁定成功", true, true);
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("Lock success", true, true);
                    }

                    if (cfg.Lang == 0)
                    {
                        btn.Text = "解锁";
                    }
                    else
                    {
                        btn.Text = "UNLOCK";
                    }

                    // LockStatus changes only after success; on failure set_edid has already shown
                    // the exception before the failure message here.
                    userControlsList[(int)btn.Tag].LockStatus = LockStatus.Lock;
                }
                else
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("锁定失败", true, true);
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("Lock failed", true, true);
                    }

                }
            }
            else if (btn.Text == "解锁" || btn.Text == "UNLOCK")
            {
                if (set_edid(userControlsList[(int)btn.Tag].DisportIndex, false))
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("解锁成功", true, true);
                        btn.Text = "锁定";
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("Unlock success", true, true);
                        btn.Text = "LOCK";
                    }

                    userControlsList[(int)btn.Tag].LockStatus = LockStatus.Unlock;


                }
                else
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("解锁失败", true, true);
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.ShowSuccess("Unlock failed", true, true);
                    }

                }

            }
        }

        /// <summary>
        /// Finds a screen centre for the identify popup: the Screen saved by search, else a
        /// display-id match against Screen.AllScreens, else the screen at the same index as the
        /// slot, else the primary screen. The centre is left plus half width and top plus half
        /// height, so bounds at (1920, 0) sized 1920×1080 give (2880, 540).
        /// </summary>
        private void CheckButton_Click(object? sender, EventArgs e)
        {

            //获取当前按钮对应屏幕的位置
            Sunny.UI.UIButton btn = (Sunny.UI.UIButton)sender;

            disport now_disport = userControlsList[(int)btn.Tag];
            Point screenCentre;
            
            // 使用disport中保存的Screen对象（如果有），否则重新匹配
            if (now_disport.Screen != null)
            {
                var screenToCheck = now_disport.Screen;
                screenCentre = new Point(
                    screenToCheck.Bounds.Left + screenToCheck.Bounds.Width / 2,
                    screenToCheck.Bounds.Top + screenToCheck.Bounds.Height / 2
                );
                LogHelper.Instance.Write($"检测按钮点击 - 屏幕索引: {btn.Tag}, 屏幕位置: ({screenToCheck.Bounds.Left}, {screenToCheck.Bounds.Top}), 显示位置: ({screenCentre.X}, {screenCentre.Y})");
            }
            else
            {
                // 重新匹配屏幕
                Screen[] allScreens = Screen.AllScreens;
                // The id match needs displays to exist and DisportIndex to fall inside it;
                // otherwise the primary screen is used directly.
                if (displays != null && now_disport.DisportIndex >= 0 && now_disport.DisportIndex < displays.Length)
                {
                    // 尝试通过DisplayId匹配屏幕
                    Screen? matchedScreen = null;
                    try
                    {
                        uint targetDisplayId = displays[now_disport.DisportIndex].DisplayId;
                        for (int i = 0; i < allScreens.Length; i++)
                        {
                            // A throwing lookup leaves matchedScreen null and drops through to the
                            // index and primary-screen fallbacks.
                            uint currentId = NvAPIWrapper.Native.DisplayApi.GetDisplayIdByDisplayName(allScreens[i].DeviceName);
                            if (currentId == targetDisplayId)
                            {
                                matchedScreen = allScreens[i];
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Instance.Write("匹配屏幕失败: " + ex.Message);
                    }
                    
                    if (matchedScreen != null)
                    {
                        screenCentre = new Point(
                            matchedScreen.Bounds.Left + matchedScreen.Bounds.Width / 2,
                            matchedScreen.Bounds.Top + matchedScreen.Bounds.Height / 2
                        );
                        LogHelper.Instance.Write($"检测按钮点击 - 通过DisplayId匹配屏幕, 显示位置: ({screenCentre.X}, {screenCentre.Y})");
                    }
                    else if ((int)btn.Tag < allScreens.Length)
                    {
                        // 备选方案：使用索引匹配
                        screenCentre = new Point(
                            allScreens[(int)btn.Tag].Bounds.Left + allScreens[(int)btn.Tag].Bounds.Width / 2,
                            allScreens[(int)btn.Tag].Bounds.Top + allScreens[(int)btn.Tag].Bounds.Height / 2
                        );
                        LogHelper.Instance.Write($"检测按钮点击 - 使用索引匹配屏幕 {(int)btn.Tag}, 显示位置: ({screenCentre.X}, {screenCentre.Y})");
                    }
                    else
                    {
                        screenCentre = new Point(
                            Screen.PrimaryScreen.Bounds.Left + Screen.PrimaryScreen.Bounds.Width / 2,
                            Screen.PrimaryScreen.Bounds.Top + Screen.PrimaryScreen.Bounds.Height / 2
                        );
                        LogHelper.Instance.Write($"检测按钮点击 - 使用主屏幕, 显示位置: ({screenCentre.X}, {screenCentre.Y})");
                    }
                }
                else
                {
                    screenCentre = new Point(
                        Screen.PrimaryScreen.Bounds.Left + Screen.PrimaryScreen.Bounds.Width / 2,
                        Screen.PrimaryScreen.Bounds.Top + Screen.PrimaryScreen.Bounds.Height / 2
                    );
                    LogHelper.Instance.Write($"检测按钮点击 - 默认使用主屏幕, 显示位置: ({screenCentre.X}, {screenCentre.Y})");
                }
            }

             
           //判断编辑框类型
            if (now_disport.ScreenType == 1 || now_disport.ScreenType == 0)
            {
                // The popup label is the slot index plus one, so slot 0 shows "1". A popup is only
                // created for slots of type 0 or 1, so a slot search never filled does nothing.
                string tag = ((int)btn.Tag + 1).ToString();
                string resolution = now_disport.Resolution!;
                MonitorInfo monitorInfo = new MonitorInfo(tag, resolution, screenCentre, cfg);
                monitorInfo.StartThread();
            }
        }

        /// <summary>
        /// Requires at least one slot with ScreenType 0 and the same GPU name check as
        /// LockButton_Click, then unlocks every active, available and connected display that has a
        /// slot, whatever its current LockStatus.
        /// </summary>
        private void Allunlock_btn_Click(object? sender, EventArgs e)
        {
            bool haveNvidiaScreen = false;
            for (int j = 0; j < userControlsList.Count; j++)
            {
                if (userControlsList[j].ScreenType == 0)
                {
                    haveNvidiaScreen = true;
                    break;
                }
            }

            if (!haveNvidiaScreen)
            {
                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡,没有找到英伟达显卡显示器", true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Only support Nvidia", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                return;
            }

            try
            {
                if (gpus[comboBox.SelectedIndex].ActiveOutputs[0].PhysicalGPU.FullName.Contains("GeForce GTX"))
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡", true, true);
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.Show("Only support Nvidia", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("all unlock:" + ex.Message);
                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡,没有找到英伟达显卡显示器", true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Only support Nvidia", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                return;
            }

            // Walks display indices; the inner loop finds the slot pointing at each display, and a
            // display with no slot is skipped.
            bool failed = false;
            for (int i = 0; i < displays.Length; i++)
            {
                if (displays[i].IsActive && displays[i].IsAvailable && displays[i].IsConnected)
                {

                    for (int j = 0; j < userControlsList.Count; j++)
                    {
                        //查找哪个用户控件显示的是这个屏幕
                        if (userControlsList[j].DisportIndex == i)
                        {
                            // On failure set_edid has already shown the exception, an extra error
                            // box follows, and the loop moves on to the next display.
                            if (set_edid(i, false))
                            {
                                userControlsList[j].LockStatus = LockStatus.Unlock;

                                if (cfg.Lang == 0)
                                {
                                    userControlsList[j].lockButton.Text = "锁定";
                                }
                                else
                                {
                                    userControlsList[j].lockButton.Text = "LOCK";
                                }
                            }

                            else
                            {
                                failed = true;
                                if (cfg.Lang == 0)
                                {
                                    Sunny.UI.UIMessageBox.ShowError("全部解锁失败", true, true);
                                }
                                else
                                {
                                    Sunny.UI.UIMessageBox.ShowError("Unlock all failed", true, true);
                                }

                            }
                        }
                    }
                }
            }

            if (failed) return;
            if (cfg.Lang == 0)
            {
                Sunny.UI.UIMessageBox.ShowSuccess("全部解锁成功", true, true);
            }
            else
            {
                Sunny.UI.UIMessageBox.ShowSuccess("Unlock all success", true, true);
            }



        }

        /// <summary>
        /// Same guards as the unlock-all handler; the difference is that set_edid is only called
        /// for slots whose LockStatus is Unlock, so locked slots and slots with no status are left
        /// as they are.
        /// </summary>
        private void Alllock_btn_Click(object? sender, EventArgs e)
        {
            bool haveNvidiaScreen = false;
            for (int j = 0; j < userControlsList.Count; j++)
            {
                if (userControlsList[j].ScreenType == 0)
                {
                    haveNvidiaScreen = true;
                    break;
                }
            }

            if (!haveNvidiaScreen)
            {
                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡,没有找到英伟达显卡显示器", true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Only support Nvidia", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }
                return;
            }


            try
            {
                if (gpus[comboBox.SelectedIndex].ActiveOutputs[0].PhysicalGPU.FullName.Contains("GeForce GTX"))
                {
                    if (cfg.Lang == 0)
                    {
                        Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡", true, true);
                    }
                    else
                    {
                        Sunny.UI.UIMessageBox.Show("Only support Nvidia", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("all:"+ex.Message);
                if (cfg.Lang == 0)
                {
                    Sunny.UI.UIMessageBox.ShowInfo("支持英伟达专业显卡,没有找到英伟达显卡显示器", true, true);
                }
                else
                {
                    Sunny.UI.UIMessageBox.Show("Only support Nvidia", "Info", Sunny.UI.UIStyle.Blue, Sunny.UI.UIMessageBoxButtons.OK, true, true);
                }

                return;
            }

            bool failed = false;
            for (int i = 0; i < displays.Length; i++)
            {
                if (displays[i].IsActive && displays[i].IsAvailable && displays[i].IsConnected)
                {

                    for (int j = 0; j < userControlsList.Count; j++)
                    {
                        //查找哪个用户控件显示的是这个屏幕
                        if (userControlsList[j].DisportIndex == i)
                        {
                            // Slots marked None by search, such as those whose status was unknown,
                            // are skipped here.
                            if (userControlsList[j].LockStatus == LockStatus.Unlock)
                            {

                                if (set_edid(userControlsList[j].DisportIndex, true))
                                {
                                    userControlsList[j].LockStatus = LockStatus.Lock;
                                    if (cfg.Lang == 0)
                                    {
                                        userControlsList[j].lockButton.Text = "解锁";
                                    }
                                    else
                                    {
                                        userControlsList[j].lockButton.Text = "UNLOCK";
                                    }


                                }
                                else
                                {
                                    failed = true;
                                    if (cfg.Lang == 0)
                                    {
                                        Sunny.UI.UIMessageBox.ShowError("全部锁定失败", true, true);
                                    }
                                    else
                                    {
                                        Sunny.UI.UIMessageBox.ShowError("Lock all failed", true, true);
                                    }

                                }


                            }
                        }
                    }

                }
            }

            if (failed) return;
            if (cfg.Lang == 0)
            {
                Sunny.UI.UIMessageBox.ShowSuccess("全部锁定成功", true, true);
            }
            else
            {
                Sunny.UI.UIMessageBox.ShowSuccess("Lock all success", true, true);
            }


        }

        private void ComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Changing GPU rebuilds all slots against the new GPU's display devices.
            update();
        }


        /// <summary>
        /// Lock reads the EDID currently reported on the display's output and writes the same bytes
        /// back through the display-device overload; unlock writes an empty byte array to the
        /// output. Both use the GPU selected in comboBox and the displays array from the last
        /// search, so index must come from that same search. Exceptions are shown in a message box
        /// and become false.
        /// </summary>
        private bool set_edid(int index, bool locked)
        {
            if (locked)
            {
                try
                {
                    byte[] data = gpus[comboBox.SelectedIndex].ReadEDIDData(displays[index].Output);
                    gpus[comboBox.SelectedIndex].WriteEDIDData(displays[index], data);
                }
                catch (Exception ex)
                {
                    Sunny.UI.UIMessageBox.ShowError(ex.Message, true, true);
                    return false;
                }
                
                return true;
            }
            else
            {
                try
                {
                    byte[] data = new byte[] { };
                    gpus[comboBox.SelectedIndex].WriteEDIDData(displays[index].Output, data);
                }
                catch (Exception ex)
                {
                    Sunny.UI.UIMessageBox.ShowError(ex.Message, true, true);
                    return false;
                }

                return true;
            }

        }


        /// <summary>
        /// 查找N卡显示器 连接情况
        /// </summary>
        private void search()
        {
            
            // Without enumerated GPUs nothing is matched and the slots keep the defaults update
            // gave them.
            if (gpus == null)
            {
                return;
            }

            // Clearing connected first lets the final loop mark every slot that no screen claimed
            // as not connected.
            userControlsList.ForEach((p) =>
            {
                p.connected = false;
            });
            // displays is refreshed here, and every DisportIndex assigned below indexes this
            // array.
            displays = gpus[comboBox.SelectedIndex].GetDisplayDevices();

         // 屏幕数量
            Screen[] screens = Screen.AllScreens;
           
            LogHelper.Instance.Write("显示器数量：" + screens.Length.ToString());

            // Each Windows screen claims the first slot whose ScreenType is still -1, so slot
            // order follows Screen.AllScreens order. A screen whose id resolves but matches no
            // display on this GPU claims no slot.
            for (int i = 0; i < screens.Length; i++)
            {
                try
                {
                    //英伟达显卡显示器
                    uint displayId = NvAPIWrapper.Native.DisplayApi.GetDisplayIdByDisplayName(screens[i].DeviceName);
                    LogHelper.Instance.Write("显示器i：" + i.ToString() + ",id:" + displayId.ToString());
                    for (int j = 0; j < displays.Length; j++)
                    {
                        if (displayId == displays[j].DisplayId)
                        {
                            //进入此代码说明是N卡显示器
                           LogHelper.Instance.Write("显示器i：" + i.ToString() + ",N卡显示器");
                            for (int k = 0; k < userControlsList.Count; k++)
                            {
                                //控件还没有被N卡使用
                                if (userControlsList[k].ScreenType == -1)
                                {
                                    // Any nonzero status, negative included, becomes Lock here,
                                    // unlike the status poller, which leaves negative values
                                    // alone.
                                    int status = getLockStatus(displays[j].DisplayId);
                                    // Resolution is the scan-out target size in the form
                                    // width*height, for example "1920*1080".
                                    userControlsList[k].Resolution=displays[j].ScanOutInformation.TargetDisplayWidth.ToString() + "*" + displays[j].ScanOutInformation.TargetDisplayHeight.ToString();
                                    userControlsList[k].DisportIndex = j;
                                    userControlsList[k].ScreenType= 0;
                                    userControlsList[k].Screen = screens[i]; // 保存Screen对象
                                    
                                    if (status == 0)
                                    {
                                        userControlsList[k].LockStatus = LockStatus.Unlock;
                                        
                                    }
                                    else
                                    {
                                        userControlsList[k].LockStatus = LockStatus.Lock;
                                    }

                                    userControlsList[k].connected = true;
                                    LogHelper.Instance.Write($"N卡屏幕已保存Screen对象 - 索引k:{k}, 屏幕i:{i}, 屏幕位置:({screens[i].Bounds.Left}, {screens[i].Bounds.Top})");
                                    // Only the slot loop ends here; the loop over display devices
                                    // carries on for this screen.
                                    break;
                                }



                            }

                        }
                    }
                   
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Write(i.ToString() + "号有异常：" + ex.Message + "\r\n" + ex.StackTrace);
                    //当前屏幕不是N卡显示器
                    for (int k = 0; k < userControlsList.Count; k++)
                    {
                        if (userControlsList[k].ScreenType == -1)
                        {
                            userControlsList[k].ScreenType = 1;
                            userControlsList[k].Resolution = screens[i].Bounds.Width.ToString() + "*" + screens[i].Bounds.Height.ToString();
                            LogHelper.Instance.Write("i:" + i.ToString());
                            userControlsList[k].LockStatus = LockStatus.None;
                            userControlsList[k].Screen = screens[i]; // 保存Screen对象
                            userControlsList[k].connected = true;
                            break;
                        }

                    }
                }
            }

            // Unclaimed slots get the not-connected text in the current language and LockStatus
            // Disconnect, which paints that text in black; LockButton_Click matches this exact
            // text to refuse them.
            for (int k = 0; k < userControlsList.Count; k++)
            {
                if (!userControlsList[k].connected)
                {
                    if (cfg.Lang == 0)
                    {
                        userControlsList[k].Resolution = "未连接";
                    }
                    else
                    {
                        userControlsList[k].Resolution = "NoSignal";
                    }
                    userControlsList[k].LockStatus = LockStatus.Disconnect;
                }
            }

        }

        private void close_btn_Click(object? sender, EventArgs e)
        {
            this.Close();
        }

        private void min_btn_Click(object? sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void close_btn_MouseDown(object? sender, MouseEventArgs e)
        {
            // The pressed image is shown during MouseDown and swapped back on MouseUp.
            close_btn.BackgroundImage = EdidTool.Properties.Resources.关闭_选中;
        }

        private void min_btn_MouseDown(object? sender, MouseEventArgs e)
        {
            min_btn.BackgroundImage = EdidTool.Properties.Resources.最小化_选中;
        }

        private void min_btn_MouseUp(object? sender, MouseEventArgs e)
        {
            min_btn.BackgroundImage = EdidTool.Properties.Resources.最小化_未选中;
        }

        private void close_btn_MouseUp(object? sender, MouseEventArgs e)
        {
            close_btn.BackgroundImage = EdidTool.Properties.Resources.关闭_未选中;
        }

        private void panel_lang_select_Click(object? sender, EventArgs e)
        {
            // A language change needs the password dialog to set is_ok first; select_lang runs
            // only if the language dialog actually changed cfg.Lang.
            FormPwd formPwd = new FormPwd(cfg);
            formPwd.ShowDialog();
            if (formPwd.is_ok)
            {
                int oldLang = cfg.Lang;
                FormLang formLang = new FormLang(cfg);
                formLang.ShowDialog();

                if (oldLang != cfg.Lang)
                {
                    //切换语言了
                    select_lang();
                }

            }
        }

        private void panel_move_DoubleClick(object? sender, EventArgs e)
        {
            // Double-clicking the title panel toggles between maximised and normal; the
            // SizeChanged handler then recentres the logo.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
            {
                this.WindowState = FormWindowState.Maximized;
            }
        }

        private void Form1_SizeChanged(object? sender, EventArgs e)
        {
            CenterCtr(pictureBox1, true, true);
        }

        private void Label3_Click(object? sender, EventArgs e)
        {
            try
            {
                // Opens a web page through the shell with UseShellExecute; any failure is only
                // logged.
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "https://www.display-vendor.example",
                    UseShellExecute = true
                };
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("打开网站失败：" + ex.Message);
            }
        }

        private void LabelLink_MouseEnter(object? sender, EventArgs e)
        {
            if (sender is Label label)
            {
                // Each hover builds a new Font from the current one with only the given style.
                label.Font = new Font(label.Font, FontStyle.Underline);
            }
        }

        private void LabelLink_MouseLeave(object? sender, EventArgs e)
        {
            if (sender is Label label)
            {
                label.Font = new Font(label.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Native lock query taking an NVIDIA display id; callers treat a result above 0 as locked
        /// and 0 as unlocked.
        /// </summary>
        [DllImport("lockEdid.dll", CharSet = CharSet.Auto)]
        public static extern int getLockStatus(
            [MarshalAs(UnmanagedType.U4)] UInt32 displayId
            );


        /// <summary>
        /// Starts an external executable and re-parents its main window into a given control,
        /// stretched to fill it and resized whenever the container resizes. If the process has no
        /// main window handle yet at start, an Application.Idle handler retries until the window
        /// appears or the process exits, then unhooks itself.
        /// </summary>
        public class EmbeddedExeTool
        {
            /// <summary>
            /// The launched process; set to null after it exits or ExitApp kills it, which turns
            /// the Idle and SizeChanged handlers into no-ops.
            /// </summary>
            private Process proApp;
            private Control ContainerControl;
            private IntPtr WindowHandle = IntPtr.Zero;

            /// <summary>
            /// 设置子窗口为父窗口的子级
            /// </summary>
            [DllImport("User32.dll")]
            private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

            /// <summary>
            /// 设置窗口显示样式
            /// </summary>
            [DllImport("user32.dll")]
            private static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

            /// <summary>
            /// 移动窗口
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);

            /// <summary>
            /// 获取窗口风格
            /// </summary>
            [DllImport("user32.dll")]
            private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

            /// <summary>
            /// 设置窗口风格
            /// </summary>
            [DllImport("user32.dll")]
            private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

            /// <summary>
            /// 查找窗口
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            //WinAPI: SetWindowLong, 32 bit
            [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
            static extern IntPtr SetWindowLongPtr32(HandleRef hWnd, int nIndex, int dwNewLong);

            //WinAPI: SetWindowLong, 64 bit
            [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto)]
            static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int nIndex, int dwNewLong);

            //
            // 摘要:
            //     Changes an attribute of the specified window. The function also sets a value
            //     at the specified offset in the extra window memory.
            //
            // 参数:
            //   hWnd:
            //     A handle to the window and, indirectly, the class to which the window belongs.
            //
            //   nIndex:
            //     The zero-based offset to the value to be set. Valid values are in the range
            //     zero through the number of bytes of extra window memory, minus the size of
            //     an integer. To set any other value, specify one of the following values: GWL_EXSTYLE,
            //     GWL_HINSTANCE, GWL_HWNDPARENT, GWL_ID, GWL_STYLE, GWL_USERDATA, GWL_WNDPROC
            //
            //   dwNewLong:
            //     The replacement value.
            //
            // 返回结果:
            //     If the function succeeds, the return value is the previous value of the specified
            //     32-bit integer.If the function fails, the return value is zero. To get extended
            //     error information, call System.Runtime.InteropServices.Marshal.GetLastWin32Error
            static IntPtr SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong)
            {
                // A pointer size of 4 means a 32-bit process, which calls SetWindowLong; a 64-bit
                // process calls SetWindowLongPtr.
                if (IntPtr.Size == 4)
                    return SetWindowLongPtr32(hWnd, nIndex, dwNewLong);
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            }

            private const int WS_THICKFRAME = 262144;

            private const int WS_BORDER = 8388608;

            /// <summary>
            /// Index that selects the window style; EmbedProcess uses it together with WS_VISIBLE.
            /// </summary>
            private const int GWL_STYLE = -16;

            private const int WS_VISIBLE = 268435456;

            private const int WS_CAPTION = 12582912;

            /// <summary>
            /// 加载EXE文件
            /// </summary>
            /// <param name="control">承载EXE窗口的Control容器控件</param>
            public void LoadEXE(Control control,string exepath)
            {
                // SizeChanged is hooked before the process starts so later resizes follow the
                // embedded window; EmbedProcess is tried at once, and the Idle handler retries
                // while the handle is still zero.
                this.ContainerControl = control;
                control.SizeChanged += new EventHandler(this.Control_SizeChanged);

                // 启动外部程序
                ProcessStartInfo procStartInfo = new ProcessStartInfo(exepath);
                procStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                procStartInfo.UseShellExecute = false;

                //下面的2个参数一定要设置成这样，否则进程的窗口句柄会一直为0
                procStartInfo.CreateNoWindow = false;
                this.proApp = Process.Start(procStartInfo);
                Application.Idle += new EventHandler(this.Application_Idle);

               EmbedProcess(proApp, control);
            }



            /// <summary>
            /// 加载EXE文件
            /// </summary>
            /// <param name="form">承载EXE窗口的Control容器控件</param>
            public void LoadEXE(Form form, string exepath)
            {
                // Same sequence as the Control overload, except the process is passed the current
                // process id as its only argument.
                this.ContainerControl = form;

                form.SizeChanged += new EventHandler(this.Control_SizeChanged);

                // 启动外部程序
                proApp = new Process();
                proApp.StartInfo.UseShellExecute = false;
                proApp.StartInfo.CreateNoWindow = false;
                proApp.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                proApp.StartInfo.FileName =exepath;
                proApp.StartInfo.Arguments = Process.GetCurrentProcess().Id.ToString();        // 进程执行时的参数
                proApp.Start();

                Application.Idle += new EventHandler(this.Application_Idle);

                EmbedProcess(proApp, form);

            }


            /// <summary>
            /// Idle fires repeatedly while the message loop has nothing to do. The handler removes
            /// itself when the process is gone or once the main window handle exists, then embeds;
            /// the removal works because a new delegate to the same instance method compares equal
            /// to the one added.
            /// </summary>
            private void Application_Idle(object? sender, EventArgs e)
            {
                if (proApp == null || proApp.HasExited)
                {
                    proApp = null;
                    Application.Idle -= new EventHandler(this.Application_Idle);
                    return;
                }
                if (proApp.MainWindowHandle == IntPtr.Zero)
                {
                    return;
                }
                Application.Idle -= new EventHandler(this.Application_Idle);

                EmbedProcess(proApp, ContainerControl);
            }

            /// <summary>嵌入窗口</summary>
            /// <param name="app">进程</param>
            /// <param name="control">承载EXE窗口的Control容器控件</param>
            private void EmbedProcess(Process app, Control control)
            {
                // Returns quietly on a missing process, window handle or container, leaving the
                // Idle path to try later.
                if (app == null)
                {
                    return;
                }
                if (app.MainWindowHandle == IntPtr.Zero)
                {
                    return;
                }
                if (control == null)
                {
                    return;
                }
                try
                {
                    // SetParent makes the window a child of the container, then its style is
                    // replaced outright with WS_VISIBLE alone, dropping caption and border bits,
                    // before it is shown and moved to fill the container from (0, 0).
                    SetParent(app.MainWindowHandle, control.Handle);

                    SetWindowLong(new HandleRef(this, app.MainWindowHandle), GWL_STYLE,  WS_VISIBLE);



                    ShowWindow(app.MainWindowHandle, 3);
                    MoveWindow(app.MainWindowHandle, 0, 0, control.Width, control.Height, true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            /// <summary>
            /// 关闭窗口
            /// </summary>
            public void ExitApp()
            {
                // Kill errors, for example from a process that has already exited, are swallowed,
                // and proApp is cleared either way.
                if (proApp != null)
                {
                    try
                    {
                        proApp.Kill();
                    }
                    catch
                    {

                    }
                    proApp = null;
                }
            }

            private void Control_SizeChanged(object? sender, EventArgs e)
            {
                if (proApp == null)
                {
                    return;
                }
                // The non-short-circuit & still evaluates both sides; the window is resized only
                // when both a handle and a container exist.
                if ((proApp.MainWindowHandle != IntPtr.Zero) & (ContainerControl != null))
                {
                    MoveWindow(proApp.MainWindowHandle, 0, 0, ContainerControl.Width, ContainerControl.Height, true);
                }
            }
        }
    }
}
