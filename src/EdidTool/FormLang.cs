/*
 * Dialog that lets the user pick one of two interface languages and saves the choice. On load it
 * reads cfg.Lang to choose a culture and reapplies the form's localized resources. The OK button,
 * also triggered by Enter, stores 0 for the first radio button and 1 otherwise into the same
 * settings object, then passes it to CfgFileSettinsUtils.saveCfg. The cancel button, also bound to
 * Esc, closes without saving.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Sunny.UI;

namespace EdidTool
{
    public partial class FormLang : Form
    {

        private CfgFileSettins cfg;

        public FormLang(CfgFileSettins cfg)
        {
            this.InitializeComponent();
            this.cfg = cfg;
        }

        private void uiSymbolButton2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void uiSymbolButton1_Click(object sender, EventArgs e)
        {
            if (this.radioButton1.Checked)
            {
                cfg.Lang = 0;
            }
            else
            {
                cfg.Lang = 1;
            }

            CfgFileSettinsUtils.saveCfg(this.cfg);

            this.Close();
        }

        /// <summary>
        /// Switches the current thread's UI culture and reloads text and layout from the form's
        /// resources. It reaches only the form, its direct controls and their immediate children.
        /// That covers the radio buttons and buttons inside tableLayoutPanel1, but nothing nested
        /// deeper.
        /// </summary>
        private void Select_lang(int currentLcid)
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentLcid);
            ComponentResourceManager m = new ComponentResourceManager(typeof(FormLang));
            m.ApplyResources(this,"$this");

            foreach (Control c in this.Controls)
            {
                m.ApplyResources(c, c.Name);

                if(c.HasChildren)
                {
                    foreach (Control subc in c.Controls)
                    {
                        m.ApplyResources(subc, subc.Name);
                    }
                }
                if(c is MenuStrip)
                {
                    m.ApplyResources(c, c.Name);
                    MenuStrip ms = (MenuStrip)c;
                    if(ms.Items.Count > 0)
                    {
                        foreach(ToolStripMenuItem tsi in ms.Items)
                        {
                            m.ApplyResources(tsi, tsi.Name);
                            if( tsi.DropDownItems.Count > 0 )
                            {
                                foreach(ToolStripMenuItem subitem in tsi.DropDownItems)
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

        private void FormLang_Load(object sender, EventArgs e)
        {
            // Lang 0 maps to LCID 2052 (Chinese, PRC), and any other value, including unexpected
            // ones, maps to 1033 (English, US); the matching radio button starts checked, so OK
            // without a click keeps the saved choice.
            if (cfg.Lang == 0)
            {
                this.Select_lang(2052);
                this.radioButton1.Checked = true;
            }
            else
            {
                this.Select_lang(1033);
                this.radioButton2.Checked = true;
            }
        }
    }
}
