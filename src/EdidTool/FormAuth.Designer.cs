namespace EdidTool
{
    partial class FormAuth
    {
        private System.ComponentModel.IContainer components = null;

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
            this.labelCode = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.labelKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.buttonActivate = new Sunny.UI.UISymbolButton();
            this.SuspendLayout();
            // 
            // labelCode
            // 
            this.labelCode.Location = new System.Drawing.Point(12, 18);
            this.labelCode.Name = "labelCode";
            this.labelCode.Size = new System.Drawing.Size(120, 25);
            this.labelCode.TabIndex = 0;
            this.labelCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(138, 18);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.ReadOnly = true;
            this.textBoxCode.Size = new System.Drawing.Size(300, 25);
            this.textBoxCode.TabIndex = 1;
            // 
            // labelKey
            // 
            this.labelKey.Location = new System.Drawing.Point(12, 56);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(120, 25);
            this.labelKey.TabIndex = 2;
            this.labelKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxKey
            // 
            this.textBoxKey.Location = new System.Drawing.Point(138, 56);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(300, 25);
            this.textBoxKey.TabIndex = 3;
            // 
            // buttonActivate
            // 
            this.buttonActivate.Location = new System.Drawing.Point(178, 96);
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.Size = new System.Drawing.Size(100, 35);
            this.buttonActivate.TabIndex = 4;
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // FormAuth
            // 
            this.AcceptButton = this.buttonActivate;
            this.ClientSize = new System.Drawing.Size(456, 146);
            this.Controls.Add(this.labelCode);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.buttonActivate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAuth";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormAuth_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelCode;
        private System.Windows.Forms.TextBox textBoxCode;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private Sunny.UI.UISymbolButton buttonActivate;
    }
}
