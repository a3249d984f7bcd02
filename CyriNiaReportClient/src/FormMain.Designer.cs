namespace CyriNiaReportClient
{
    partial class FormMain
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.button_Send = new System.Windows.Forms.Button();
            this.dataGridView_Data = new System.Windows.Forms.DataGridView();
            this.UseFlg = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.W = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.M = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textbox_Mail_Main = new System.Windows.Forms.RichTextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textbox_Mail_Title = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ServerSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ClientSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_DispSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_SendLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.終了ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.button_ADD = new System.Windows.Forms.Button();
            this.textbox_UserID = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textbox_UserPass = new System.Windows.Forms.RichTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dateTimePicker_Data = new System.Windows.Forms.DateTimePicker();
            this.comboBox_Type = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_BccUseFlg = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textbox_BCC = new System.Windows.Forms.RichTextBox();
            this.textbox_Titledata = new System.Windows.Forms.RichTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.button_Clear = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBox_SendType = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Data)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Send
            // 
            this.button_Send.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Send.Location = new System.Drawing.Point(818, 450);
            this.button_Send.Name = "button_Send";
            this.button_Send.Size = new System.Drawing.Size(122, 29);
            this.button_Send.TabIndex = 6;
            this.button_Send.Text = "送信";
            this.button_Send.UseVisualStyleBackColor = true;
            this.button_Send.Click += new System.EventHandler(this.button_Send_Click);
            // 
            // dataGridView_Data
            // 
            this.dataGridView_Data.AllowUserToResizeRows = false;
            this.dataGridView_Data.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_Data.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Data.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UseFlg,
            this.W,
            this.M});
            this.dataGridView_Data.Location = new System.Drawing.Point(8, 133);
            this.dataGridView_Data.Name = "dataGridView_Data";
            this.dataGridView_Data.RowTemplate.Height = 21;
            this.dataGridView_Data.Size = new System.Drawing.Size(693, 353);
            this.dataGridView_Data.TabIndex = 4;
            this.dataGridView_Data.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_Data_RowPostPaint);
            this.dataGridView_Data.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_Data_KeyDown);
            // 
            // UseFlg
            // 
            this.UseFlg.DataPropertyName = "UseFlg";
            this.UseFlg.FalseValue = "0";
            this.UseFlg.HeaderText = "有効/無効";
            this.UseFlg.Name = "UseFlg";
            this.UseFlg.TrueValue = "1";
            this.UseFlg.Width = 65;
            // 
            // W
            // 
            this.W.DataPropertyName = "W";
            this.W.FillWeight = 250F;
            this.W.HeaderText = "作業件名";
            this.W.MinimumWidth = 250;
            this.W.Name = "W";
            this.W.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.W.Width = 250;
            // 
            // M
            // 
            this.M.DataPropertyName = "M";
            this.M.HeaderText = "メモ";
            this.M.Name = "M";
            this.M.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.M.Width = 28;
            // 
            // textbox_Mail_Main
            // 
            this.textbox_Mail_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textbox_Mail_Main.Location = new System.Drawing.Point(6, 83);
            this.textbox_Mail_Main.Name = "textbox_Mail_Main";
            this.textbox_Mail_Main.Size = new System.Drawing.Size(307, 287);
            this.textbox_Mail_Main.TabIndex = 1;
            this.textbox_Mail_Main.Text = "";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.textbox_Mail_Title);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.textbox_Mail_Main);
            this.groupBox3.Location = new System.Drawing.Point(753, 36);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(319, 376);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "メールデータ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "タイトル";
            // 
            // textbox_Mail_Title
            // 
            this.textbox_Mail_Title.Location = new System.Drawing.Point(6, 38);
            this.textbox_Mail_Title.Multiline = false;
            this.textbox_Mail_Title.Name = "textbox_Mail_Title";
            this.textbox_Mail_Title.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.textbox_Mail_Title.Size = new System.Drawing.Size(307, 22);
            this.textbox_Mail_Title.TabIndex = 0;
            this.textbox_Mail_Title.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "本文";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(1079, 26);
            this.menuStrip1.TabIndex = 7;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_ServerSetting,
            this.ToolStripMenuItem_ClientSetting,
            this.ToolStripMenuItem_DispSetting,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_SendLog,
            this.toolStripSeparator2,
            this.終了ToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(68, 22);
            this.toolStripMenuItem1.Text = "メニュー";
            // 
            // ToolStripMenuItem_ServerSetting
            // 
            this.ToolStripMenuItem_ServerSetting.Name = "ToolStripMenuItem_ServerSetting";
            this.ToolStripMenuItem_ServerSetting.Size = new System.Drawing.Size(208, 22);
            this.ToolStripMenuItem_ServerSetting.Text = "メールサーバー設定";
            this.ToolStripMenuItem_ServerSetting.Visible = false;
            // 
            // ToolStripMenuItem_ClientSetting
            // 
            this.ToolStripMenuItem_ClientSetting.Name = "ToolStripMenuItem_ClientSetting";
            this.ToolStripMenuItem_ClientSetting.Size = new System.Drawing.Size(208, 22);
            this.ToolStripMenuItem_ClientSetting.Text = "メールクライアント設定";
            this.ToolStripMenuItem_ClientSetting.Click += new System.EventHandler(this.ToolStripMenuItem_ClientSetting_Click);
            // 
            // ToolStripMenuItem_DispSetting
            // 
            this.ToolStripMenuItem_DispSetting.Name = "ToolStripMenuItem_DispSetting";
            this.ToolStripMenuItem_DispSetting.Size = new System.Drawing.Size(208, 22);
            this.ToolStripMenuItem_DispSetting.Text = "表示設定";
            this.ToolStripMenuItem_DispSetting.Click += new System.EventHandler(this.ToolStripMenuItem_DispSetting_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(205, 6);
            // 
            // ToolStripMenuItem_SendLog
            // 
            this.ToolStripMenuItem_SendLog.Name = "ToolStripMenuItem_SendLog";
            this.ToolStripMenuItem_SendLog.Size = new System.Drawing.Size(208, 22);
            this.ToolStripMenuItem_SendLog.Text = "送信ログ";
            this.ToolStripMenuItem_SendLog.Visible = false;
            this.ToolStripMenuItem_SendLog.Click += new System.EventHandler(this.ToolStripMenuItem_SendLog_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(205, 6);
            this.toolStripSeparator2.Visible = false;
            // 
            // 終了ToolStripMenuItem
            // 
            this.終了ToolStripMenuItem.Name = "終了ToolStripMenuItem";
            this.終了ToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.終了ToolStripMenuItem.Text = "終了";
            this.終了ToolStripMenuItem.Click += new System.EventHandler(this.終了ToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // button_ADD
            // 
            this.button_ADD.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.button_ADD.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_ADD.Location = new System.Drawing.Point(710, 133);
            this.button_ADD.Name = "button_ADD";
            this.button_ADD.Size = new System.Drawing.Size(37, 171);
            this.button_ADD.TabIndex = 5;
            this.button_ADD.UseVisualStyleBackColor = true;
            this.button_ADD.Click += new System.EventHandler(this.button_ADD_Click);
            // 
            // textbox_UserID
            // 
            this.textbox_UserID.Location = new System.Drawing.Point(68, 15);
            this.textbox_UserID.Multiline = false;
            this.textbox_UserID.Name = "textbox_UserID";
            this.textbox_UserID.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.textbox_UserID.Size = new System.Drawing.Size(64, 19);
            this.textbox_UserID.TabIndex = 0;
            this.textbox_UserID.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "ユーザーID";
            // 
            // textbox_UserPass
            // 
            this.textbox_UserPass.Location = new System.Drawing.Point(247, 15);
            this.textbox_UserPass.Multiline = false;
            this.textbox_UserPass.Name = "textbox_UserPass";
            this.textbox_UserPass.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.textbox_UserPass.Size = new System.Drawing.Size(116, 19);
            this.textbox_UserPass.TabIndex = 1;
            this.textbox_UserPass.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(149, 18);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "ユーザーパスワード";
            // 
            // dateTimePicker_Data
            // 
            this.dateTimePicker_Data.Location = new System.Drawing.Point(12, 105);
            this.dateTimePicker_Data.Name = "dateTimePicker_Data";
            this.dateTimePicker_Data.Size = new System.Drawing.Size(123, 19);
            this.dateTimePicker_Data.TabIndex = 2;
            // 
            // comboBox_Type
            // 
            this.comboBox_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Type.FormattingEnabled = true;
            this.comboBox_Type.Location = new System.Drawing.Point(602, 105);
            this.comboBox_Type.Name = "comboBox_Type";
            this.comboBox_Type.Size = new System.Drawing.Size(97, 20);
            this.comboBox_Type.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(543, 108);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 15;
            this.label5.Text = "登録選択";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox_BccUseFlg);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textbox_BCC);
            this.groupBox1.Controls.Add(this.textbox_Titledata);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.textbox_UserPass);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textbox_UserID);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(12, 27);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(735, 69);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "ユーザー情報（前回入力自動保存）";
            // 
            // checkBox_BccUseFlg
            // 
            this.checkBox_BccUseFlg.AutoSize = true;
            this.checkBox_BccUseFlg.Checked = true;
            this.checkBox_BccUseFlg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_BccUseFlg.Location = new System.Drawing.Point(620, 46);
            this.checkBox_BccUseFlg.Name = "checkBox_BccUseFlg";
            this.checkBox_BccUseFlg.Size = new System.Drawing.Size(96, 16);
            this.checkBox_BccUseFlg.TabIndex = 18;
            this.checkBox_BccUseFlg.Text = "BCC有効設定";
            this.checkBox_BccUseFlg.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(454, 47);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(149, 12);
            this.label8.TabIndex = 17;
            this.label8.Text = "※[ , ]区切りで複数指定可能";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(33, 47);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 12);
            this.label7.TabIndex = 16;
            this.label7.Text = "BCC";
            // 
            // textbox_BCC
            // 
            this.textbox_BCC.Location = new System.Drawing.Point(68, 44);
            this.textbox_BCC.Multiline = false;
            this.textbox_BCC.Name = "textbox_BCC";
            this.textbox_BCC.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.textbox_BCC.Size = new System.Drawing.Size(380, 19);
            this.textbox_BCC.TabIndex = 15;
            this.textbox_BCC.Text = "";
            // 
            // textbox_Titledata
            // 
            this.textbox_Titledata.Location = new System.Drawing.Point(454, 15);
            this.textbox_Titledata.Multiline = false;
            this.textbox_Titledata.Name = "textbox_Titledata";
            this.textbox_Titledata.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.textbox_Titledata.Size = new System.Drawing.Size(232, 19);
            this.textbox_Titledata.TabIndex = 14;
            this.textbox_Titledata.Text = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(384, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 12);
            this.label6.TabIndex = 13;
            this.label6.Text = "入力タイトル";
            // 
            // button_Clear
            // 
            this.button_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Clear.Location = new System.Drawing.Point(950, 450);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new System.Drawing.Size(122, 29);
            this.button_Clear.TabIndex = 16;
            this.button_Clear.Text = "クリア";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(183, 108);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(70, 12);
            this.label9.TabIndex = 18;
            this.label9.Text = "リクエスト選択";
            // 
            // comboBox_SendType
            // 
            this.comboBox_SendType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_SendType.FormattingEnabled = true;
            this.comboBox_SendType.Location = new System.Drawing.Point(259, 105);
            this.comboBox_SendType.Name = "comboBox_SendType";
            this.comboBox_SendType.Size = new System.Drawing.Size(164, 20);
            this.comboBox_SendType.TabIndex = 17;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1079, 491);
            this.Controls.Add(this.button_Clear);
            this.Controls.Add(this.comboBox_SendType);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.button_ADD);
            this.Controls.Add(this.comboBox_Type);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.dateTimePicker_Data);
            this.Controls.Add(this.dataGridView_Data);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.button_Send);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormMain";
            this.Text = "メールdeレポート　日報送信　Ver1.05　株式会社サンプル商事";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Data)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_Send;
        private System.Windows.Forms.DataGridView dataGridView_Data;
        private System.Windows.Forms.RichTextBox textbox_Mail_Main;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RichTextBox textbox_Mail_Title;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ServerSetting;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ClientSetting;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Button button_ADD;
        private System.Windows.Forms.RichTextBox textbox_UserID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RichTextBox textbox_UserPass;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dateTimePicker_Data;
        private System.Windows.Forms.ComboBox comboBox_Type;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RichTextBox textbox_Titledata;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button_Clear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_SendLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RichTextBox textbox_BCC;
        private System.Windows.Forms.DataGridViewCheckBoxColumn UseFlg;
        private System.Windows.Forms.DataGridViewTextBoxColumn W;
        private System.Windows.Forms.DataGridViewTextBoxColumn M;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBox_SendType;
        private System.Windows.Forms.CheckBox checkBox_BccUseFlg;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_DispSetting;
    }
}
