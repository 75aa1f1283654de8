using System;

namespace SelectWordsFromTrain
{
    partial class frmSelWordsFromTrain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbOne;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbTwo;
        private System.Windows.Forms.ComboBox cbThree;
        private System.Windows.Forms.ComboBox cbFour;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbTime;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox picStart;
        private System.Windows.Forms.Button btnGetnLm;
        private System.Windows.Forms.RadioButton rbWx;
        private System.Windows.Forms.RadioButton rbPC;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.WebBrowser weblogin;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.DataGridView dgvWords;
        private System.Windows.Forms.PictureBox picExport;
        private System.Windows.Forms.DataGridViewTextBoxColumn colword;
        private System.Windows.Forms.DataGridViewTextBoxColumn colzhanxian;
        private System.Windows.Forms.DataGridViewTextBoxColumn coldianji;
        private System.Windows.Forms.DataGridViewTextBoxColumn coldianjilv;
        private System.Windows.Forms.DataGridViewTextBoxColumn colzhuanhualv;
        private System.Windows.Forms.DataGridViewTextBoxColumn coljingzhengdu;
        private System.Windows.Forms.DataGridViewTextBoxColumn colshichang;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelWordsFromTrain));
            this.label1 = new System.Windows.Forms.Label();
            this.cbOne = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbTwo = new System.Windows.Forms.ComboBox();
            this.cbThree = new System.Windows.Forms.ComboBox();
            this.cbFour = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbTime = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbWx = new System.Windows.Forms.RadioButton();
            this.picStart = new System.Windows.Forms.PictureBox();
            this.rbPC = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvWords = new System.Windows.Forms.DataGridView();
            this.colword = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colzhanxian = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coldianji = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coldianjilv = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colzhuanhualv = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coljingzhengdu = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colshichang = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnLogin = new System.Windows.Forms.Button();
            this.weblogin = new System.Windows.Forms.WebBrowser();
            this.btnGetnLm = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.picExport = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWords)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExport)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(73, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "一级类目:";
            // 
            // cbOne
            // 
            this.cbOne.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOne.ForeColor = System.Drawing.Color.Black;
            this.cbOne.FormattingEnabled = true;
            this.cbOne.Location = new System.Drawing.Point(145, 27);
            this.cbOne.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbOne.Name = "cbOne";
            this.cbOne.Size = new System.Drawing.Size(148, 25);
            this.cbOne.TabIndex = 1;
            this.cbOne.SelectedIndexChanged += new System.EventHandler(this.cbOne_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(299, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "二级类目:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(503, 30);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "三级类目:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(703, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 20);
            this.label4.TabIndex = 4;
            this.label4.Text = "四级类目:";
            // 
            // cbTwo
            // 
            this.cbTwo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTwo.ForeColor = System.Drawing.Color.Black;
            this.cbTwo.FormattingEnabled = true;
            this.cbTwo.Location = new System.Drawing.Point(372, 27);
            this.cbTwo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbTwo.Name = "cbTwo";
            this.cbTwo.Size = new System.Drawing.Size(120, 25);
            this.cbTwo.TabIndex = 5;
            this.cbTwo.SelectedIndexChanged += new System.EventHandler(this.cbTwo_SelectedIndexChanged);
            // 
            // cbThree
            // 
            this.cbThree.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbThree.ForeColor = System.Drawing.Color.Black;
            this.cbThree.FormattingEnabled = true;
            this.cbThree.Location = new System.Drawing.Point(575, 27);
            this.cbThree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbThree.Name = "cbThree";
            this.cbThree.Size = new System.Drawing.Size(120, 25);
            this.cbThree.TabIndex = 6;
            this.cbThree.SelectedIndexChanged += new System.EventHandler(this.cbThree_SelectedIndexChanged);
            // 
            // cbFour
            // 
            this.cbFour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFour.ForeColor = System.Drawing.Color.Black;
            this.cbFour.FormattingEnabled = true;
            this.cbFour.Location = new System.Drawing.Point(773, 28);
            this.cbFour.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbFour.Name = "cbFour";
            this.cbFour.Size = new System.Drawing.Size(120, 25);
            this.cbFour.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(899, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 20);
            this.label5.TabIndex = 9;
            this.label5.Text = "时限:";
            // 
            // cbTime
            // 
            this.cbTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTime.ForeColor = System.Drawing.Color.Black;
            this.cbTime.FormattingEnabled = true;
            this.cbTime.Items.AddRange(new object[] {
            "昨天",
            "前天",
            "过去一周"});
            this.cbTime.Location = new System.Drawing.Point(943, 28);
            this.cbTime.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbTime.Name = "cbTime";
            this.cbTime.Size = new System.Drawing.Size(111, 25);
            this.cbTime.TabIndex = 10;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.rbWx);
            this.groupBox1.Controls.Add(this.picStart);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rbPC);
            this.groupBox1.Controls.Add(this.cbTime);
            this.groupBox1.Controls.Add(this.cbOne);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbFour);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbThree);
            this.groupBox1.Controls.Add(this.cbTwo);
            this.groupBox1.ForeColor = System.Drawing.Color.White;
            this.groupBox1.Location = new System.Drawing.Point(6, 29);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1184, 66);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "条件筛选区";
            // 
            // rbWx
            // 
            this.rbWx.AutoSize = true;
            this.rbWx.Location = new System.Drawing.Point(6, 40);
            this.rbWx.Name = "rbWx";
            this.rbWx.Size = new System.Drawing.Size(50, 21);
            this.rbWx.TabIndex = 13;
            this.rbWx.Text = "无线";
            this.rbWx.UseVisualStyleBackColor = true;
            this.rbWx.CheckedChanged += new System.EventHandler(this.rbWx_CheckedChanged);
            // 
            // picStart
            // 
            this.picStart.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picStart.BackgroundImage")));
            this.picStart.Cursor = System.Windows.Forms.Cursors.No;
            this.picStart.Enabled = false;
            this.picStart.Location = new System.Drawing.Point(1061, 20);
            this.picStart.Name = "picStart";
            this.picStart.Size = new System.Drawing.Size(114, 38);
            this.picStart.TabIndex = 11;
            this.picStart.TabStop = false;
            this.picStart.Click += new System.EventHandler(this.picStart_Click);
            // 
            // rbPC
            // 
            this.rbPC.AutoSize = true;
            this.rbPC.Checked = true;
            this.rbPC.Location = new System.Drawing.Point(6, 18);
            this.rbPC.Name = "rbPC";
            this.rbPC.Size = new System.Drawing.Size(41, 21);
            this.rbPC.TabIndex = 12;
            this.rbPC.TabStop = true;
            this.rbPC.Text = "PC";
            this.rbPC.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.dgvWords);
            this.groupBox2.Controls.Add(this.btnLogin);
            this.groupBox2.Controls.Add(this.weblogin);
            this.groupBox2.ForeColor = System.Drawing.Color.White;
            this.groupBox2.Location = new System.Drawing.Point(6, 102);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(1184, 612);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "查询结果区";
            // 
            // dgvWords
            // 
            this.dgvWords.AllowUserToAddRows = false;
            this.dgvWords.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvWords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colword,
            this.colzhanxian,
            this.coldianji,
            this.coldianjilv,
            this.colzhuanhualv,
            this.coljingzhengdu,
            this.colshichang});
            this.dgvWords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWords.Location = new System.Drawing.Point(3, 19);
            this.dgvWords.Name = "dgvWords";
            this.dgvWords.RowHeadersVisible = false;
            this.dgvWords.RowTemplate.Height = 23;
            this.dgvWords.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvWords.Size = new System.Drawing.Size(1178, 590);
            this.dgvWords.TabIndex = 11;
            // 
            // colword
            // 
            this.colword.HeaderText = "关键词";
            this.colword.Name = "colword";
            this.colword.Width = 150;
            // 
            // colzhanxian
            // 
            this.colzhanxian.HeaderText = "展现指数";
            this.colzhanxian.Name = "colzhanxian";
            this.colzhanxian.Width = 200;
            // 
            // coldianji
            // 
            this.coldianji.HeaderText = "点击指数";
            this.coldianji.Name = "coldianji";
            this.coldianji.Width = 200;
            // 
            // coldianjilv
            // 
            this.coldianjilv.HeaderText = "点击率";
            this.coldianjilv.Name = "coldianjilv";
            this.coldianjilv.Width = 140;
            // 
            // colzhuanhualv
            // 
            this.colzhuanhualv.HeaderText = "转化率";
            this.colzhuanhualv.Name = "colzhuanhualv";
            this.colzhuanhualv.Width = 140;
            // 
            // coljingzhengdu
            // 
            this.coljingzhengdu.HeaderText = "竞争度";
            this.coljingzhengdu.Name = "coljingzhengdu";
            this.coljingzhengdu.Width = 150;
            // 
            // colshichang
            // 
            this.colshichang.HeaderText = "市场均价";
            this.colshichang.Name = "colshichang";
            this.colshichang.Width = 180;
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.Color.Red;
            this.btnLogin.Location = new System.Drawing.Point(859, 169);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(165, 23);
            this.btnLogin.TabIndex = 10;
            this.btnLogin.Text = "登录成功后点击我";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // weblogin
            // 
            this.weblogin.Location = new System.Drawing.Point(846, 154);
            this.weblogin.MinimumSize = new System.Drawing.Size(20, 20);
            this.weblogin.Name = "weblogin";
            this.weblogin.Size = new System.Drawing.Size(250, 250);
            this.weblogin.TabIndex = 9;
            // 
            // btnGetnLm
            // 
            this.btnGetnLm.ForeColor = System.Drawing.Color.Black;
            this.btnGetnLm.Location = new System.Drawing.Point(324, 3);
            this.btnGetnLm.Name = "btnGetnLm";
            this.btnGetnLm.Size = new System.Drawing.Size(75, 23);
            this.btnGetnLm.TabIndex = 13;
            this.btnGetnLm.Text = "更新类目";
            this.btnGetnLm.UseVisualStyleBackColor = true;
            this.btnGetnLm.Visible = false;
            this.btnGetnLm.Click += new System.EventHandler(this.btnGetnLm_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Location = new System.Drawing.Point(4, 718);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 20);
            this.lblInfo.TabIndex = 14;
            // 
            // picExport
            // 
            this.picExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picExport.BackgroundImage")));
            this.picExport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picExport.Location = new System.Drawing.Point(1085, 714);
            this.picExport.Name = "picExport";
            this.picExport.Size = new System.Drawing.Size(103, 30);
            this.picExport.TabIndex = 15;
            this.picExport.TabStop = false;
            this.picExport.Visible = false;
            this.picExport.Click += new System.EventHandler(this.picExport_Click);
            // 
            // frmSelWordsFromTrain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(1196, 747);
            this.Controls.Add(this.picExport);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnGetnLm);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmSelWordsFromTrain";
            this.Padding = new System.Windows.Forms.Padding(3, 26, 3, 3);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "直通车蓝海选词";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStart)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWords)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExport)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
