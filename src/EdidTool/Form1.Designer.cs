namespace EdidTool
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel1;

        private System.Windows.Forms.Panel panel2;

        private System.Windows.Forms.Panel panel3;

        private System.Windows.Forms.Panel panel4;

        private System.Windows.Forms.Panel panel5;

        private System.Windows.Forms.Panel close_btn;

        private System.Windows.Forms.Panel min_btn;

        private System.Windows.Forms.Panel panel6;

        private System.Windows.Forms.Label labelVersion;

        private System.Windows.Forms.Label label3;

        private System.Windows.Forms.Label labelLink;

        private System.Windows.Forms.Panel panel7;

        private System.Windows.Forms.Panel panel8;

        private System.Windows.Forms.Panel panel_lang;

        private System.Windows.Forms.Panel panel_move;

        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.labelVersion = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelLink = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel_move = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel_lang = new System.Windows.Forms.Panel();
            this.min_btn = new System.Windows.Forms.Panel();
            this.close_btn = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel_move.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel_move);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1622, 922);
            this.panel1.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel8);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Controls.Add(this.panel6);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 104);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1622, 524);
            this.panel5.TabIndex = 3;
            // 
            // panel8
            // 
            this.panel8.AutoScroll = true;
            this.panel8.BackColor = System.Drawing.Color.White;
            this.panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel8.Location = new System.Drawing.Point(0, 401);
            this.panel8.Margin = new System.Windows.Forms.Padding(4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(1622, 62);
            this.panel8.TabIndex = 2;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.White;
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1622, 463);
            this.panel7.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.White;
            this.panel6.Controls.Add(this.labelLink);
            this.panel6.Controls.Add(this.label3);
            this.panel6.Controls.Add(this.labelVersion);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 463);
            this.panel6.Margin = new System.Windows.Forms.Padding(4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(1622, 61);
            this.panel6.TabIndex = 0;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.White;
            this.labelVersion.Location = new System.Drawing.Point(720, 8);
            this.labelVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(120, 20);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = "SuperEDID V3.0";
            this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(690, 31);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "©2019-2030";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelLink
            // 
            this.labelLink.AutoSize = true;
            this.labelLink.BackColor = System.Drawing.Color.White;
            this.labelLink.ForeColor = System.Drawing.Color.Blue;
            this.labelLink.Location = new System.Drawing.Point(793, 31);
            this.labelLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLink.Name = "labelLink";
            this.labelLink.Size = new System.Drawing.Size(80, 20);
            this.labelLink.TabIndex = 1;
            this.labelLink.Text = "星屏科技";
            this.labelLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelLink.Click += new System.EventHandler(this.Label3_Click);
            this.labelLink.MouseEnter += new System.EventHandler(this.LabelLink_MouseEnter);
            this.labelLink.MouseLeave += new System.EventHandler(this.LabelLink_MouseLeave);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 55);
            this.panel4.Margin = new System.Windows.Forms.Padding(4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1622, 49);
            this.panel4.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 628);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1622, 294);
            this.panel3.TabIndex = 1;
            // 
            // panel_move
            // 
            this.panel_move.BackgroundImage = global::EdidTool.Properties.Resources.标题框;
            this.panel_move.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_move.Controls.Add(this.pictureBox1);
            this.panel_move.Controls.Add(this.panel_lang);
            this.panel_move.Controls.Add(this.min_btn);
            this.panel_move.Controls.Add(this.close_btn);
            this.panel_move.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_move.Location = new System.Drawing.Point(0, 0);
            this.panel_move.Margin = new System.Windows.Forms.Padding(4);
            this.panel_move.Name = "panel_move";
            this.panel_move.Size = new System.Drawing.Size(1622, 55);
            this.panel_move.TabIndex = 0;
            this.panel_move.DoubleClick += new System.EventHandler(this.panel_move_DoubleClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::EdidTool.Properties.Resources.SUPEREDID;
            this.pictureBox1.Location = new System.Drawing.Point(568, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(222, 39);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // panel_lang
            // 
            this.panel_lang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_lang.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel_lang.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_lang.Location = new System.Drawing.Point(1510, 0);
            this.panel_lang.Margin = new System.Windows.Forms.Padding(4);
            this.panel_lang.Name = "panel_lang";
            this.panel_lang.Size = new System.Drawing.Size(33, 25);
            this.panel_lang.TabIndex = 3;
            this.panel_lang.Click += new System.EventHandler(this.panel_lang_select_Click);
            // 
            // min_btn
            // 
            this.min_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.min_btn.BackgroundImage = global::EdidTool.Properties.Resources.最小化_未选中;
            this.min_btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.min_btn.Location = new System.Drawing.Point(1540, 0);
            this.min_btn.Margin = new System.Windows.Forms.Padding(4);
            this.min_btn.Name = "min_btn";
            this.min_btn.Size = new System.Drawing.Size(41, 25);
            this.min_btn.TabIndex = 2;
            this.min_btn.Click += new System.EventHandler(this.min_btn_Click);
            this.min_btn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.min_btn_MouseDown);
            this.min_btn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.min_btn_MouseUp);
            // 
            // close_btn
            // 
            this.close_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.close_btn.BackgroundImage = global::EdidTool.Properties.Resources.关闭_未选中;
            this.close_btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.close_btn.Location = new System.Drawing.Point(1581, 0);
            this.close_btn.Margin = new System.Windows.Forms.Padding(4);
            this.close_btn.Name = "close_btn";
            this.close_btn.Size = new System.Drawing.Size(41, 25);
            this.close_btn.TabIndex = 1;
            this.close_btn.Click += new System.EventHandler(this.close_btn_Click);
            this.close_btn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.close_btn_MouseDown);
            this.close_btn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.close_btn_MouseUp);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1622, 922);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SuperEDID";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel_move.ResumeLayout(false);
            this.panel_move.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }



        #endregion
    }
}
