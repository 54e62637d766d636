/*
 * Password prompt that reports success through is_ok. Load localizes the form from cfg.Lang the
 * same way the language dialog does. The button rejects empty input and any text not equal to the
 * fixed literal, shows a message in the chosen language and refocuses the box. Only on an exact
 * match does it set is_ok and close. Closing the window any other way leaves is_ok false, so
 * callers check it after the dialog returns.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Sunny.UI;

namespace EdidTool
{
    public partial class FormPwd : Form
    {
        private CfgFileSettins cfg;

        public bool is_ok { get; set; }
        public FormPwd(CfgFileSettins cfg)
        {
            this.InitializeComponent();
            this.cfg = cfg;
        }

        /// <summary>
        /// Reloads resources for the form, its direct controls and their children; textBox1 and the
        /// button sit one level down inside tableLayoutPanel1, so they are reached.
        /// </summary>
        private void Select_lang(int currentLcid)
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentLcid);
            ComponentResourceManager m = new ComponentResourceManager(typeof(FormPwd));
            m.ApplyResources(this, "$this");

            foreach (Control c in this.Controls)
            {
                m.ApplyResources(c, c.Name);

                if (c.HasChildren)
                {
                    foreach (Control subc in c.Controls)
                    {
                        m.ApplyResources(subc, subc.Name);
                    }
                }
                if (c is MenuStrip)
                {
                    m.ApplyResources(c, c.Name);
                    MenuStrip ms = (MenuStrip)c;
                    if (ms.Items.Count > 0)
                    {
                        foreach (ToolStripMenuItem tsi in ms.Items)
                        {
                            m.ApplyResources(tsi, tsi.Name);
                            if (tsi.DropDownItems.Count > 0)
                            {
                                foreach (ToolStripMenuItem subitem in tsi.DropDownItems)
                                {
                                    m.ApplyResources(subitem, subitem.Name);
                                }
                            }
                        }
                    }
                }
            }
            this.Refresh();
        }

        private void FormPwd_Load(object sender, EventArgs e)
        {
            if (cfg.Lang == 0)
            {
                this.Select_lang(2052);
            }
            else
            {
                this.Select_lang(1033);
            }
        }

        private void uiSymbolButton1_Click(object sender, EventArgs e)
        {
            // Empty input is checked first so it gets its own message instead of the
            // wrong-password one.
            if (this.textBox1.Text.Length == 0)
            {
                if (cfg.Lang == 0)
                {
                    MessageBox.Show("请输入密码");
                }
                else
                {
                    MessageBox.Show("Please input password");
                }

                this.textBox1.Focus();
                return;
            }

            // The comparison is ordinal and case-sensitive with no trimming, so input with extra
            // spaces or different letter case fails.
            if (this.textBox1.Text != "PASSWORD_PLACEHOLDER")
            {
                if (cfg.Lang == 0)
                {
                    MessageBox.Show("密码错误");
                }
                else
                {
                    MessageBox.Show("Password wrong");
                }

                this.textBox1.Focus();
                return;
            }

            is_ok = true;

            this.Close();

        }
    }
}
