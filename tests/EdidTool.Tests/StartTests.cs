/*
 * Checks Form1's startup layout and language. It covers the eight slots in panel7 with Chinese
 * texts by default and English texts when cfg.json sets Lang to 1, plus the language window
 * reached through a password. Password and Language build handlers for FormPwd and FormLang that
 * are passed together to Dialogs, so one click on panel_lang runs through both windows.
 */
using EdidTool;
using Sunny.UI;
using Xunit;

namespace EdidTool.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_shows_eight_slots_in_chinese_without_cfg_and_in_english_with_lang_1()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                Form1 form = Gui.Start();
                List<disport> slots = Gui.Slots(form);
                Assert.Equal(8, slots.Count);
                // The slots list must be exactly panel7's controls, in the same order.
                Assert.Equal(slots, Gui.Get<Panel>(form, "panel7").Controls.Cast<disport>());
                Assert.Equal("全部锁定", Gui.Get<UIButton>(form, "alllock_btn").Text);
                Assert.Equal("全部解锁", Gui.Get<UIButton>(form, "allunlock_btn").Text);
                Assert.Equal("检测", slots[7].checkButton.Text);
                Assert.Equal("未连接", slots[7].Resolution);
                Assert.Same(Gui.Get<Panel>(form, "panel4"), Gui.Get<UIComboBox>(form, "comboBox").Parent);
                Assert.Same(Gui.Get<Panel>(form, "panel3"), Gui.Get<EdidTool.Banner>(form, "banner").Parent);
                form.Close();
            });
            Gui.Run(() =>
            {
                new Sandbox();
                // Writing cfg.json before Gui.Start makes the form read Lang 1 at startup; only
                // Lang is given.
                File.WriteAllText("cfg.json", "{ \"Lang\": 1 }");
                Form1 form = Gui.Start();
                Assert.Equal("All Lock", Gui.Get<UIButton>(form, "alllock_btn").Text);
                Assert.Equal("Detect", Gui.Slots(form)[7].checkButton.Text);
                Assert.Equal("NoSignal", Gui.Slots(form)[7].Resolution);
                form.Close();
            });
        }
    
        /// <summary>
        /// Tries an empty and then a wrong password, so each round also yields the two refusal
        /// messages, then enters the right one and closes the window.
        /// </summary>
        private static Func<Form, bool> Password(string text) => f =>
        {
            if (!(f is FormPwd)) return false;
            TextBox box = Gui.Find<TextBox>(f, "textBox1");
            UISymbolButton ok = Gui.Find<UISymbolButton>(f, "uiSymbolButton1");
            foreach (string wrong in new[] { "", "wrong" })
            {
                box.Text = wrong;
                ok.PerformClick();
            }
            box.Text = text;
            ok.PerformClick();
            f.Close();
            return true;
        };

        /// <summary>
        /// Records each language window title, ticks radioButton2 for English or radioButton1 for
        /// Chinese unless english is null, then presses the named button.
        /// </summary>
        private static Func<Form, bool> Language(string button, bool? english, List<string> titles) => f =>
        {
            if (!(f is FormLang)) return false;
            titles.Add(f.Text);
            if (english != null) Gui.Find<RadioButton>(f, english == true ? "radioButton2" : "radioButton1").Checked = true;
            Gui.Find<UISymbolButton>(f, button).PerformClick();
            return true;
        };

        [Fact]
        public void Language_needs_the_password_ok_keeps_the_saved_choice_english_is_saved_and_cancel_saves_nothing()
        {
            Gui.Run(() =>
            {
                new Sandbox();
                Form1 form = Gui.Start();
                Panel lang = Gui.Get<Panel>(form, "panel_lang");
                var titles = new List<string>();
                // OK with no choice made must keep the saved Lang 0; this round's messages are not
                // checked.
                using (var dialogs = new Dialogs(form, Password("PASSWORD_PLACEHOLDER"), Language("uiSymbolButton1", null, titles)))
                {
                    Gui.Raise(lang, "OnClick");
                    dialogs.Settle();
                }
                Assert.Equal(0, CfgFileSettinsUtils.getCfg().Lang);
                using (var dialogs = new Dialogs(form, Password("PASSWORD_PLACEHOLDER"), Language("uiSymbolButton1", true, titles)))
                {
                    Gui.Raise(lang, "OnClick");
                    dialogs.Settle();
                    // Nothing was switched yet, so the refusals are still in Chinese.
                    Assert.Equal(new[] { "请输入密码", "密码错误" }, dialogs.Messages);
                }
                Assert.Equal(1, CfgFileSettinsUtils.getCfg().Lang);
                Assert.Equal("All Lock", Gui.Get<UIButton>(form, "alllock_btn").Text);
                // Cancel after picking Chinese must leave Lang at 1 and keep the English texts.
                using (var dialogs = new Dialogs(form, Password("PASSWORD_PLACEHOLDER"), Language("uiSymbolButton2", false, titles)))
                {
                    Gui.Raise(lang, "OnClick");
                    dialogs.Settle();
                    Assert.Equal(new[] { "Please input password", "Password wrong" }, dialogs.Messages);
                }
                Assert.Equal(1, CfgFileSettinsUtils.getCfg().Lang);
                Assert.Equal("All Lock", Gui.Get<UIButton>(form, "alllock_btn").Text);
                // The window title follows the current language: Chinese for the first two rounds
                // and English after the switch.
                Assert.Equal(new[] { "语言", "语言", "Language" }, titles);
                form.Close();
            });
        }
    }
}
