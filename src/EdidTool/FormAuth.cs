/*
 * Activation window. It shows this machine's code from the licence library and takes a licence
 * key: a key with '-' is verified locally by the licence library, one without online by the
 * licence server, the same rule as Form1.CheckAndLoadLicense. A verified key is saved to
 * license.txt in the working directory, sets Form1.IsActivated and closes the window with OK; a
 * refused one is reported and the window stays open. The static members also serve Form1's
 * start-up check and the trial heartbeat.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalsaVio;
using Newtonsoft.Json;

namespace EdidTool
{
    public partial class FormAuth : Form
    {
        private const string license_url = "https://www.brivato.com/api/license/login";
        /// <summary>
        /// Length of the trial from the first run, the same 60 minutes that
        /// Form1.UpdateTrialCountdown counts down.
        /// </summary>
        private const int trial_minutes = 60;

        private CfgFileSettins cfg;

        /// <summary>
        /// showMachineCode shows this machine's code in the window; topMost keeps the window above
        /// all others.
        /// </summary>
        public FormAuth(CfgFileSettins cfg, bool showMachineCode, bool topMost)
        {
            this.InitializeComponent();
            this.cfg = cfg;
            this.labelCode.Visible = showMachineCode;
            this.textBoxCode.Visible = showMachineCode;
            this.TopMost = topMost;
        }

        private void FormAuth_Load(object sender, EventArgs e)
        {
            if (cfg.Lang == 0)
            {
                this.Text = "软件激活";
                this.labelCode.Text = "机器码：";
                this.labelKey.Text = "授权码：";
                this.buttonActivate.Text = "激活";
            }
            else
            {
                this.Text = "Activation";
                this.labelCode.Text = "Machine code:";
                this.labelKey.Text = "License key:";
                this.buttonActivate.Text = "Activate";
            }

            this.textBoxCode.Text = MachineCode();
        }

        private async void buttonActivate_Click(object sender, EventArgs e)
        {
            string key = this.textBoxKey.Text.Trim();
            if (key.Length == 0)
            {
                MessageBox.Show(cfg.Lang == 0 ? "请输入授权码" : "Please input the license key");
                this.textBoxKey.Focus();
                return;
            }

            this.buttonActivate.Enabled = false;
            bool verified = key.Contains("-")
                ? VerifyLocalLicenseKey(key, MachineCode())
                : await TryNetworkAutoLoginStatic(key);
            this.buttonActivate.Enabled = true;

            if (!verified)
            {
                LogHelper.Instance.Write("激活失败");
                MessageBox.Show(cfg.Lang == 0 ? "激活失败，授权码无效" : "Activation failed: the license key is not valid");
                return;
            }

            File.WriteAllText("license.txt", key);
            Form1.IsActivated = true;
            LogHelper.Instance.Write("激活成功");
            this.DialogResult = DialogResult.OK;
        }

        private static string MachineCode()
        {
            return Marshal.PtrToStringAnsi(Native.get_code());
        }

        /// <summary>
        /// Asks the licence library whether the key is valid for this machine code.
        /// </summary>
        public static bool VerifyLocalLicenseKey(string key, string machineCode)
        {
            return Native.verify_key(key, machineCode);
        }

        /// <summary>
        /// Posts the key and this machine's code to the licence server; true only when its reply
        /// says the key is authorised. No reply, an unreadable one or a refusal gives false.
        /// </summary>
        public static async Task<bool> TryNetworkAutoLoginStatic(string key)
        {
            string request = JsonConvert.SerializeObject(new { card = key, machine_code = MachineCode() });
            string reply = await Task.Run(() => HttpUtils.HttpsPost(license_url, request, 10000));
            if (string.IsNullOrEmpty(reply))
            {
                LogHelper.Instance.Write("在线验证失败：授权服务器无应答");
                return false;
            }

            try
            {
                QrMsg result = JsonConvert.DeserializeObject<QrMsg>(reply);
                LogHelper.Instance.Write("在线验证应答：" + result?.msg);
                return result != null && result.is_auth;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("在线验证应答无法解析：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// True while less than the trial length has passed since the first run kept in the
        /// registry. With no first run recorded, now is recorded there and in cfg.FirstRunTime
        /// (saved) and the trial starts. An unreadable time counts as expired. log writes the
        /// remaining minutes to the log.
        /// </summary>
        public static bool CheckTrialPeriod(CfgFileSettins cfg, bool log)
        {
            string firstRunTime = RegistryTrialHelper.GetFirstRunTime();
            if (string.IsNullOrEmpty(firstRunTime))
            {
                firstRunTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                RegistryTrialHelper.SetFirstRunTime(firstRunTime);
                cfg.FirstRunTime = firstRunTime;
                CfgFileSettinsUtils.saveCfg(cfg);
                LogHelper.Instance.Write("首次运行，试用期开始：" + firstRunTime);
            }

            if (!DateTime.TryParse(firstRunTime, out DateTime start))
            {
                return false;
            }

            double remaining = trial_minutes - (DateTime.Now - start).TotalMinutes;
            if (log)
            {
                LogHelper.Instance.Write($"试用剩余分钟：{remaining:F1}");
            }
            return remaining > 0;
        }
    }
}
