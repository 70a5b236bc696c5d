namespace MM4RomEdit
{
    partial class MainForm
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenRom = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenDir = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLoadCodeTable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReverseCode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDataTable = new System.Windows.Forms.ToolStripMenuItem();
            this.searchTree1 = new MM4RomEdit.Controls.SearchTree();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabHex = new System.Windows.Forms.TabPage();
            this.hexBox1 = new HexBoxControl.HexBox();
            this.lstLog = new System.Windows.Forms.ListBox();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabHex.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile,
            this.tsmiDataTable});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(984, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenRom,
            this.tsmiOpenDir,
            this.tsmiLoadCodeTable,
            this.tsmiReverseCode});
            this.tsmiFile.Name = "tsmiFile";
            this.tsmiFile.Text = "文件";
            // 
            // tsmiOpenRom
            // 
            this.tsmiOpenRom.Name = "tsmiOpenRom";
            this.tsmiOpenRom.Text = "打开ROM";
            this.tsmiOpenRom.Click += new System.EventHandler(this.tsmiOpenRom_Click);
            // 
            // tsmiOpenDir
            // 
            this.tsmiOpenDir.Name = "tsmiOpenDir";
            this.tsmiOpenDir.Text = "打开目录";
            this.tsmiOpenDir.Click += new System.EventHandler(this.tsmiOpenDir_Click);
            // 
            // tsmiLoadCodeTable
            // 
            this.tsmiLoadCodeTable.Name = "tsmiLoadCodeTable";
            this.tsmiLoadCodeTable.Text = "加载码表";
            this.tsmiLoadCodeTable.Click += new System.EventHandler(this.tsmiLoadCodeTable_Click);
            // 
            // tsmiReverseCode
            // 
            this.tsmiReverseCode.CheckOnClick = true;
            this.tsmiReverseCode.Name = "tsmiReverseCode";
            this.tsmiReverseCode.Text = "码表翻转";
            this.tsmiReverseCode.CheckedChanged += new System.EventHandler(this.tsmiReverseCode_CheckedChanged);
            // 
            // tsmiDataTable
            // 
            this.tsmiDataTable.Name = "tsmiDataTable";
            this.tsmiDataTable.Text = "数据表";
            // 
            // searchTree1
            // 
            this.searchTree1.Dock = System.Windows.Forms.DockStyle.Left;
            this.searchTree1.Location = new System.Drawing.Point(0, 25);
            this.searchTree1.Name = "searchTree1";
            this.searchTree1.Size = new System.Drawing.Size(240, 476);
            this.searchTree1.TabIndex = 1;
            this.searchTree1.Click += new System.EventHandler(this.searchTree1_Click);
            this.searchTree1.DoubleClick += new System.EventHandler(this.searchTree1_DoubleClick);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabHex);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(240, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(744, 476);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabHex
            // 
            this.tabHex.Controls.Add(this.hexBox1);
            this.tabHex.Name = "tabHex";
            this.tabHex.Text = "Hex";
            // 
            // hexBox1
            // 
            this.hexBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexBox1.Name = "hexBox1";
            this.hexBox1.TabIndex = 0;
            // 
            // lstLog
            // 
            this.lstLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lstLog.HorizontalScrollbar = true;
            this.lstLog.Location = new System.Drawing.Point(0, 501);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(984, 160);
            this.lstLog.TabIndex = 3;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.searchTree1);
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "ROM数据查看";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabHex.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenRom;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenDir;
        private System.Windows.Forms.ToolStripMenuItem tsmiLoadCodeTable;
        private System.Windows.Forms.ToolStripMenuItem tsmiReverseCode;
        private System.Windows.Forms.ToolStripMenuItem tsmiDataTable;
        private MM4RomEdit.Controls.SearchTree searchTree1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabHex;
        private HexBoxControl.HexBox hexBox1;
        private System.Windows.Forms.ListBox lstLog;
    }
}
