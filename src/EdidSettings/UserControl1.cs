/*
 * A card control for one port whose labels, lock look and enabled state are all set by its owner.
 * Button presses reach the owner through the OnClick event, which carries the index given at
 * construction, so one handler can serve many cards. The lock state is only a flag and a color
 * scheme; nothing here acts on it.
 */
using System;
using System.Windows.Forms;
using Sunny.UI;

namespace EdidSettings
{
    public class UserControl1 : UserControl
    {
        /// <summary>
        /// Mirrors the last set_locked call; is_locked just returns it.
        /// </summary>
        bool locked;
        /// <summary>
        /// Set once in the constructor and sent back unchanged in every OnClick event to tell the
        /// cards apart.
        /// </summary>
        int index;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel1;
        private UILabel uiLabel_name;
        private UISymbolButton uiSymbol_lock;
        private UILabel uiLabel_size;
        private UIPanel uiPanel1;

        public UserControl1(int index )
        {
            InitializeComponent();
            locked = false;
            // Starts the card in the unlocked look; the text argument is ignored when the flag is
            // false.
            this.set_locked( false, "未连接" );
            this.index = index;
        }

        public bool is_locked() {
            return locked;
        }

        /// <summary>
        /// Disabling the inner panel also disables the lock button inside it, so a disabled card
        /// raises no OnClick, while the outer control's own Enabled stays unchanged.
        /// </summary>
        public void set_enable( bool st ) {
            this.uiPanel1.Enabled = st;
        }

        /// <summary>
        /// Reports the inner panel's state, which is what set_enable changes, not this control's
        /// own Enabled property.
        /// </summary>
        public bool is_enabled() {
            return this.uiPanel1.Enabled;
        }
        
        public void set_size( string str ) {
            this.uiLabel_size.Text = str;
        }

         public void set_name(string name)
        {
            this.uiLabel_name.Text = name;
        }

        /// <summary>
        /// When locked, the given text is put in front of the locked caption and the size label and
        /// button turn red. When unlocked, the caption is replaced by the fixed unlocked text in
        /// black. Example: set_locked(true, "A") makes the button read "A已锁定".
        /// </summary>
        public void set_locked( bool st, string str )
        {
            locked = st;
            if(st)
            {
                uiLabel_size.ForeColor = System.Drawing.Color.Red;
                uiSymbol_lock.ForeColor = System.Drawing.Color.Red;
                uiSymbol_lock.Text = str + "已锁定";
                uiSymbol_lock.Symbol = 61475;
            }
            else
            {
                uiLabel_size.ForeColor = System.Drawing.Color.Black;
                uiSymbol_lock.ForeColor = System.Drawing.Color.Black;
                uiSymbol_lock.Text = "未锁定";
                uiSymbol_lock.Symbol = 61596;
            }
        }

        /// <summary>
        /// Holds the port's identification bytes for the owner; null until set, and nothing in this
        /// control reads it.
        /// </summary>
        public byte[] edid { set; get; } = null;

        /// <summary>
        /// Raised only from the lock button's click, never from clicks elsewhere on the card.
        /// </summary>
        public event EventHandler<DataEventArgs> OnClick;
        private void uiSymbol_lock_Click(object sender, EventArgs e)
        {
            // Without subscribers the click does nothing.
            if (OnClick != null)
            {
                OnClick(this, new DataEventArgs(index));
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

        /// <summary>
        /// Builds a one-column table with rows of 30, 40 and 30 percent: size label on top, lock
        /// button in the middle and name label at the bottom. The table sits in a bordered panel
        /// inside uiPanel1.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.uiLabel_name = new UILabel();
            this.uiSymbol_lock = new UISymbolButton();
            this.uiLabel_size = new UILabel();
            this.uiPanel1 = new UIPanel();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.uiPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(288, 192);
            this.panel1.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.uiLabel_name, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.uiSymbol_lock, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.uiLabel_size, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(286, 190);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // uiLabel_name
            // 
            this.uiLabel_name.Dock = DockStyle.Fill;
            this.uiLabel_name.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.uiLabel_name.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.uiLabel_name.Location = new System.Drawing.Point(3, 133);
            this.uiLabel_name.Name = "uiLabel_name";
            this.uiLabel_name.Size = new System.Drawing.Size(280, 57);
            this.uiLabel_name.TabIndex = 10;
            this.uiLabel_name.Text = "分辨率";
            this.uiLabel_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uiSymbol_lock
            // 
            this.uiSymbol_lock.Anchor = AnchorStyles.None;
            this.uiSymbol_lock.Cursor = Cursors.Hand;
            this.uiSymbol_lock.Font = new System.Drawing.Font("微软雅黑", 13.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbol_lock.Location = new System.Drawing.Point(39, 70);
            this.uiSymbol_lock.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiSymbol_lock.Name = "uiSymbol_lock";
            this.uiSymbol_lock.Size = new System.Drawing.Size(207, 50);
            this.uiSymbol_lock.Symbol = 61596;
            this.uiSymbol_lock.TabIndex = 9;
            this.uiSymbol_lock.Text = "未锁定";
            this.uiSymbol_lock.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbol_lock.Click += new EventHandler(this.uiSymbol_lock_Click);
            // 
            // uiLabel_size
            // 
            this.uiLabel_size.Dock = DockStyle.Fill;
            this.uiLabel_size.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.uiLabel_size.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.uiLabel_size.Location = new System.Drawing.Point(3, 0);
            this.uiLabel_size.Name = "uiLabel_size";
            this.uiLabel_size.Size = new System.Drawing.Size(280, 57);
            this.uiLabel_size.TabIndex = 3;
            this.uiLabel_size.Text = "分辨率";
            this.uiLabel_size.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uiPanel1
            // 
            this.uiPanel1.Controls.Add(this.panel1);
            this.uiPanel1.Dock = DockStyle.Fill;
            this.uiPanel1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiPanel1.Location = new System.Drawing.Point(0, 0);
            this.uiPanel1.Margin = new Padding(4, 7, 4, 7);
            this.uiPanel1.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiPanel1.Name = "uiPanel1";
            this.uiPanel1.Size = new System.Drawing.Size(288, 192);
            this.uiPanel1.TabIndex = 0;
            this.uiPanel1.Text = null;
            this.uiPanel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UserControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.uiPanel1);
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "UserControl1";
            this.Size = new System.Drawing.Size(288, 192);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.uiPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
