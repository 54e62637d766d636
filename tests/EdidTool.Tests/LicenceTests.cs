/*
 * Drives Form1's trial and activation logic through its real windows. Each test builds a fresh
 * Sandbox, sets the recorded trial start with Sandbox.StartTrial, starts the form with Gui.Start
 * or Application.Run, and then checks the countdown label, the messages collected by Dialogs and
 * the log text. Tests that expect the program to end pass a handler that closes FormAuth, then
 * assert that the form was disposed. The last test runs a local HttpListener to check that the
 * three HttpUtils posting methods send and read Chinese text as UTF-8.
 */
using System.Runtime.InteropServices;
using Sunny.UI;
using Xunit;

namespace EdidTool.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Looks up the countdown label by its field name; clicking this label also opens the
        /// activation window while the trial runs.
        /// </summary>
        private static Label Countdown(Form1 form) => Gui.Get<Label>(form, "labelTrialCountdown");

        /// <summary>
        /// Returns true only for a FormAuth, which it closes without entering any key; other forms
        /// are left untouched.
        /// </summary>
        private static bool CloseActivation(Form f)
        {
            if (!(f is FormAuth)) return false;
            f.Close();
            return true;
        }

        /// <summary>
        /// Disposes the shared LogHelper before reading log.txt, as the window tests also do, and
        /// returns the whole file text.
        /// </summary>
        private static string Log()
        {
            LogHelper.Instance.dispose();
            return File.ReadAllText("log.txt");
        }

        /// <summary>
        /// The first-run time must land in both the registry helper and the cfg file within ten
        /// seconds of now; the pattern 59:[45]\d accepts 59:40 to 59:59, allowing up to 20 seconds
        /// between recording and display.
        /// </summary>
        [Fact]
        public void First_start_records_the_trial_start_and_counts_down_from_60_minutes()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                Form1 form = Gui.Start();
                string first = RegistryTrialHelper.GetFirstRunTime();
                Assert.InRange((DateTime.Now - DateTime.Parse(first)).TotalSeconds, 0, 10);
                Assert.Equal(first, CfgFileSettinsUtils.getCfg().FirstRunTime);
                Assert.Matches(@"^试用剩余: 59:[45]\d \(点击开通\)$", Countdown(form).Text);
                Assert.False(Form1.IsActivated);
            });
        }

        [Fact]
        public void Countdown_turns_red_under_5_minutes_left_and_reads_expired_after_60()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                // Moving the start 56 minutes back leaves about four minutes, shown as 03:xx,
                // which is under the five-minute mark for red text.
                Sandbox.StartTrial(56);
                Label label = Countdown(Gui.Start());
                Assert.StartsWith("试用剩余: 03:", label.Text);
                Assert.Equal(Color.Red, label.ForeColor);
                // The start is moved past 60 minutes while the form runs, so the running countdown
                // itself must notice expiry within two seconds.
                Sandbox.StartTrial(61);
                Gui.Until(() => label.Text == "试用已到期 - 点击激活", 2000);
            });
        }

        [Fact]
        public void Expired_at_start_opens_the_activation_window_and_closing_it_ends_the_program()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                // The trial is already expired before the form is shown, so Application.Run
                // returns only after the activation window closes, and exactly one message is
                // expected.
                Sandbox.StartTrial(61);
                var form = new Form1();
                // Dialogs wraps Application.Run so that the FormAuth opened during startup reaches
                // CloseActivation.
                using (var dialogs = new Dialogs(form, CloseActivation))
                {
                    Application.Run(form);
                    Assert.True(dialogs.Done);
                    Assert.Equal(new[] { "试用期已过，必须完成授权才能使用程序！\n程序即将退出。" }, dialogs.Messages);
                }
                Assert.True(form.IsDisposed);
            });
        }

        /// <summary>
        /// The dashed key takes the local check and the undashed key takes online verification; the
        /// log text tells which refusal happened.
        /// </summary>
        [Theory]
        [InlineData("ABCD-EFGH-1234", "本地授权码验证失败")]
        [InlineData("ABCDEFGH1234", "网络卡密在线验证失败")]
        public void A_refused_licence_key_leaves_the_trial_running(string key, string refusal)
        {
            Gui.Run(() =>
            {
                new Sandbox();
                // The key is written to license.txt before start, where the form picks it up
                // during its startup check.
                File.WriteAllText("license.txt", key);
                Form1 form = Gui.Start();
                Assert.False(Form1.IsActivated);
                Assert.StartsWith("试用剩余", Countdown(form).Text);
                Assert.Contains(refusal, Log());
            });
        }

        [Fact]
        public void Activation_window_shows_the_machine_code_wants_a_key_and_refuses_a_wrong_one()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                Form1 form = Gui.Start();
                string code = null;
                bool stillOpen = false;
                // Reads the machine code shown, clicks Activate once with an empty key and once
                // with a wrong dashed key, and records whether the window stayed open before
                // closing it.
                Func<Form, bool> activate = f =>
                {
                    if (!(f is FormAuth)) return false;
                    code = Gui.Find<TextBox>(f, "textBoxCode").Text;
                    UISymbolButton button = Gui.Find<UISymbolButton>(f, "buttonActivate");
                    button.PerformClick();
                    Gui.Find<TextBox>(f, "textBoxKey").Text = "ABCD-EFGH-1234";
                    button.PerformClick();
                    stillOpen = f.Visible;
                    f.Close();
                    return true;
                };
                using (var dialogs = new Dialogs(form, activate))
                {
                    Gui.Raise(Countdown(form), "OnClick");
                    dialogs.Settle();
                    // Messages arrive in click order: the empty-key prompt first, then the
                    // invalid-key refusal.
                    Assert.Equal(new[] { "请输入授权码", "激活失败，授权码无效" }, dialogs.Messages);
                }
                // The code shown must equal the native DalsaVio get_code result, read as an ANSI
                // string.
                Assert.Equal(Marshal.PtrToStringAnsi(DalsaVio.Native.get_code()), code);
                Assert.NotEmpty(code);
                Assert.True(stillOpen);
                Assert.False(Form1.IsActivated);
                // A refused key must not be saved to license.txt.
                Assert.False(File.Exists("license.txt"));
                Assert.StartsWith("试用剩余", Countdown(form).Text);
            });
        }

        [Fact]
        public void Heartbeat_at_expiry_opens_the_activation_window_and_ends_the_program_when_not_activated()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                var form = new Form1();
                // Shown fires after the startup check has passed; the trial is then expired and
                // the heartbeat sped up to 100 ms, so the timer path finds the expiry.
                form.Shown += (s, e) =>
                {
                    Sandbox.StartTrial(61);
                    Gui.Get<System.Windows.Forms.Timer>(form, "trialHeartbeatTimer").Interval = 100;
                };
                using (var dialogs = new Dialogs(form, CloseActivation))
                {
                    Application.Run(form);
                    Assert.True(dialogs.Done);
                    // This message differs from the startup-expiry one, which proves the heartbeat
                    // path ran.
                    Assert.Equal(new[] { "试用期已结束！\n\n必须输入有效的授权码才能继续使用。\n程序即将退出。" }, dialogs.Messages);
                }
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void Online_verification_and_the_other_posts_send_chinese_text_as_utf8()
        {
            new Sandbox();
            // Binding to port 0 lets the OS choose a free port, and stopping the listener frees
            // that port for HttpListener.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            string url = "http://localhost:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var received = new List<string>();
            using (var server = new System.Net.HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                Task serving = Task.Run(() =>
                {
                    // Serves exactly three requests, one for each post below; Wait(5000) fails if
                    // any post never arrived.
                    for (int i = 0; i < 3; i++)
                    {
                        var context = server.GetContext();
                        // Bodies are decoded as UTF-8, so a post sent in another encoding would
                        // not match in the final comparison.
                        using (var reader = new StreamReader(context.Request.InputStream, System.Text.Encoding.UTF8)) received.Add(reader.ReadToEnd());
                        byte[] reply = System.Text.Encoding.UTF8.GetBytes("好");
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                });
                // HttpsPost is called against plain http here; only the body and reply encoding
                // are checked.
                Assert.Equal("好", HttpUtils.HttpsPost(url, "{\"card\":\"中文\"}", 5000));
                Assert.Equal("好", HttpUtils.HttpPost(url, "{\"card\":\"中文\"}", 5000));
                Assert.Equal("好", HttpUtils.postXMLData(url, "<card>中文</card>"));
                Assert.True(serving.Wait(5000));
            }
            Assert.Equal(new[] { "{\"card\":\"中文\"}", "{\"card\":\"中文\"}", "<card>中文</card>" }, received);
        }
    }
}
