namespace CyriNiaReportConnect
{
    partial class DlgDisplaySetting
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
            this.components = new System.ComponentModel.Container();
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.lblWork1 = new System.Windows.Forms.Label();
            this.lblWork2 = new System.Windows.Forms.Label();
            this.lblWork1Short = new System.Windows.Forms.Label();
            this.lblWork4 = new System.Windows.Forms.Label();
            this.lblWork3Short = new System.Windows.Forms.Label();
            this.lblWork4Short = new System.Windows.Forms.Label();
            this.lblWork2Short = new System.Windows.Forms.Label();
            this.lblWork3 = new System.Windows.Forms.Label();
            this.lblWork6 = new System.Windows.Forms.Label();
            this.lblWork5 = new System.Windows.Forms.Label();
            this.lblWork6Short = new System.Windows.Forms.Label();
            this.lblWork5Short = new System.Windows.Forms.Label();
            this.lblWork8 = new System.Windows.Forms.Label();
            this.lblWork7 = new System.Windows.Forms.Label();
            this.lblWork8Short = new System.Windows.Forms.Label();
            this.lblWork7Short = new System.Windows.Forms.Label();
            this.lblImageType = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tboxCompanyName = new System.Windows.Forms.TextBox();
            this.combImageType = new System.Windows.Forms.ComboBox();
            this.tboxWork1 = new System.Windows.Forms.TextBox();
            this.tboxWork1Short = new System.Windows.Forms.TextBox();
            this.tboxWork2 = new System.Windows.Forms.TextBox();
            this.tboxWork3 = new System.Windows.Forms.TextBox();
            this.tboxWork4 = new System.Windows.Forms.TextBox();
            this.tboxWork5 = new System.Windows.Forms.TextBox();
            this.tboxWork6 = new System.Windows.Forms.TextBox();
            this.tboxWork7 = new System.Windows.Forms.TextBox();
            this.tboxWork8 = new System.Windows.Forms.TextBox();
            this.tboxWork2Short = new System.Windows.Forms.TextBox();
            this.tboxWork3Short = new System.Windows.Forms.TextBox();
            this.tboxWork4Short = new System.Windows.Forms.TextBox();
            this.tboxWork5Short = new System.Windows.Forms.TextBox();
            this.tboxWork6Short = new System.Windows.Forms.TextBox();
            this.tboxWork7Short = new System.Windows.Forms.TextBox();
            this.tboxWork8Short = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.AutoSize = true;
            this.lblCompanyName.Location = new System.Drawing.Point(12, 9);
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.Size = new System.Drawing.Size(63, 12);
            this.lblCompanyName.TabIndex = 0;
            this.lblCompanyName.Text = "会社名(&C)：";
            // 
            // lblWork1
            // 
            this.lblWork1.AutoSize = true;
            this.lblWork1.Location = new System.Drawing.Point(12, 44);
            this.lblWork1.Name = "lblWork1";
            this.lblWork1.Size = new System.Drawing.Size(65, 12);
            this.lblWork1.TabIndex = 2;
            this.lblWork1.Text = "作業項目&1：";
            // 
            // lblWork2
            // 
            this.lblWork2.AutoSize = true;
            this.lblWork2.Location = new System.Drawing.Point(283, 44);
            this.lblWork2.Name = "lblWork2";
            this.lblWork2.Size = new System.Drawing.Size(65, 12);
            this.lblWork2.TabIndex = 6;
            this.lblWork2.Text = "作業項目&2：";
            // 
            // lblWork1Short
            // 
            this.lblWork1Short.AutoSize = true;
            this.lblWork1Short.Location = new System.Drawing.Point(12, 67);
            this.lblWork1Short.Name = "lblWork1Short";
            this.lblWork1Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork1Short.TabIndex = 4;
            this.lblWork1Short.Text = "作業項目&1 (省略名)：";
            // 
            // lblWork4
            // 
            this.lblWork4.AutoSize = true;
            this.lblWork4.Location = new System.Drawing.Point(283, 89);
            this.lblWork4.Name = "lblWork4";
            this.lblWork4.Size = new System.Drawing.Size(65, 12);
            this.lblWork4.TabIndex = 14;
            this.lblWork4.Text = "作業項目&4：";
            // 
            // lblWork3Short
            // 
            this.lblWork3Short.AutoSize = true;
            this.lblWork3Short.Location = new System.Drawing.Point(12, 111);
            this.lblWork3Short.Name = "lblWork3Short";
            this.lblWork3Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork3Short.TabIndex = 12;
            this.lblWork3Short.Text = "作業項目&3 (省略名)：";
            // 
            // lblWork4Short
            // 
            this.lblWork4Short.AutoSize = true;
            this.lblWork4Short.Location = new System.Drawing.Point(283, 111);
            this.lblWork4Short.Name = "lblWork4Short";
            this.lblWork4Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork4Short.TabIndex = 16;
            this.lblWork4Short.Text = "作業項目&4 (省略名)：";
            // 
            // lblWork2Short
            // 
            this.lblWork2Short.AutoSize = true;
            this.lblWork2Short.Location = new System.Drawing.Point(283, 67);
            this.lblWork2Short.Name = "lblWork2Short";
            this.lblWork2Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork2Short.TabIndex = 8;
            this.lblWork2Short.Text = "作業項目&2 (省略名)：";
            // 
            // lblWork3
            // 
            this.lblWork3.AutoSize = true;
            this.lblWork3.Location = new System.Drawing.Point(12, 89);
            this.lblWork3.Name = "lblWork3";
            this.lblWork3.Size = new System.Drawing.Size(65, 12);
            this.lblWork3.TabIndex = 10;
            this.lblWork3.Text = "作業項目&3：";
            // 
            // lblWork6
            // 
            this.lblWork6.AutoSize = true;
            this.lblWork6.Location = new System.Drawing.Point(283, 135);
            this.lblWork6.Name = "lblWork6";
            this.lblWork6.Size = new System.Drawing.Size(65, 12);
            this.lblWork6.TabIndex = 22;
            this.lblWork6.Text = "作業項目&6：";
            // 
            // lblWork5
            // 
            this.lblWork5.AutoSize = true;
            this.lblWork5.Location = new System.Drawing.Point(12, 135);
            this.lblWork5.Name = "lblWork5";
            this.lblWork5.Size = new System.Drawing.Size(65, 12);
            this.lblWork5.TabIndex = 18;
            this.lblWork5.Text = "作業項目&5：";
            // 
            // lblWork6Short
            // 
            this.lblWork6Short.AutoSize = true;
            this.lblWork6Short.Location = new System.Drawing.Point(283, 157);
            this.lblWork6Short.Name = "lblWork6Short";
            this.lblWork6Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork6Short.TabIndex = 24;
            this.lblWork6Short.Text = "作業項目&6 (省略名)：";
            // 
            // lblWork5Short
            // 
            this.lblWork5Short.AutoSize = true;
            this.lblWork5Short.Location = new System.Drawing.Point(12, 157);
            this.lblWork5Short.Name = "lblWork5Short";
            this.lblWork5Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork5Short.TabIndex = 20;
            this.lblWork5Short.Text = "作業項目&5 (省略名)：";
            // 
            // lblWork8
            // 
            this.lblWork8.AutoSize = true;
            this.lblWork8.Location = new System.Drawing.Point(283, 180);
            this.lblWork8.Name = "lblWork8";
            this.lblWork8.Size = new System.Drawing.Size(65, 12);
            this.lblWork8.TabIndex = 30;
            this.lblWork8.Text = "作業項目&8：";
            // 
            // lblWork7
            // 
            this.lblWork7.AutoSize = true;
            this.lblWork7.Location = new System.Drawing.Point(12, 180);
            this.lblWork7.Name = "lblWork7";
            this.lblWork7.Size = new System.Drawing.Size(65, 12);
            this.lblWork7.TabIndex = 26;
            this.lblWork7.Text = "作業項目&7：";
            // 
            // lblWork8Short
            // 
            this.lblWork8Short.AutoSize = true;
            this.lblWork8Short.Location = new System.Drawing.Point(283, 201);
            this.lblWork8Short.Name = "lblWork8Short";
            this.lblWork8Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork8Short.TabIndex = 32;
            this.lblWork8Short.Text = "作業項目&8 (省略名)：";
            // 
            // lblWork7Short
            // 
            this.lblWork7Short.AutoSize = true;
            this.lblWork7Short.Location = new System.Drawing.Point(12, 201);
            this.lblWork7Short.Name = "lblWork7Short";
            this.lblWork7Short.Size = new System.Drawing.Size(113, 12);
            this.lblWork7Short.TabIndex = 28;
            this.lblWork7Short.Text = "作業項目&7 (省略名)：";
            // 
            // lblImageType
            // 
            this.lblImageType.AutoSize = true;
            this.lblImageType.Location = new System.Drawing.Point(278, 232);
            this.lblImageType.Name = "lblImageType";
            this.lblImageType.Size = new System.Drawing.Size(70, 12);
            this.lblImageType.TabIndex = 34;
            this.lblImageType.Text = "画像形式(&I)：";
            // 
            // tboxCompanyName
            // 
            this.tboxCompanyName.Location = new System.Drawing.Point(79, 6);
            this.tboxCompanyName.Name = "tboxCompanyName";
            this.tboxCompanyName.Size = new System.Drawing.Size(466, 19);
            this.tboxCompanyName.TabIndex = 1;
            // 
            // combImageType
            // 
            this.combImageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combImageType.FormattingEnabled = true;
            this.combImageType.Location = new System.Drawing.Point(354, 229);
            this.combImageType.Name = "combImageType";
            this.combImageType.Size = new System.Drawing.Size(191, 20);
            this.combImageType.TabIndex = 35;
            // 
            // tboxWork1
            // 
            this.tboxWork1.Location = new System.Drawing.Point(131, 41);
            this.tboxWork1.Name = "tboxWork1";
            this.tboxWork1.Size = new System.Drawing.Size(146, 19);
            this.tboxWork1.TabIndex = 3;
            // 
            // tboxWork1Short
            // 
            this.tboxWork1Short.Location = new System.Drawing.Point(131, 64);
            this.tboxWork1Short.Name = "tboxWork1Short";
            this.tboxWork1Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork1Short.TabIndex = 5;
            // 
            // tboxWork2
            // 
            this.tboxWork2.Location = new System.Drawing.Point(399, 41);
            this.tboxWork2.Name = "tboxWork2";
            this.tboxWork2.Size = new System.Drawing.Size(146, 19);
            this.tboxWork2.TabIndex = 7;
            // 
            // tboxWork3
            // 
            this.tboxWork3.Location = new System.Drawing.Point(131, 86);
            this.tboxWork3.Name = "tboxWork3";
            this.tboxWork3.Size = new System.Drawing.Size(146, 19);
            this.tboxWork3.TabIndex = 11;
            // 
            // tboxWork4
            // 
            this.tboxWork4.Location = new System.Drawing.Point(399, 86);
            this.tboxWork4.Name = "tboxWork4";
            this.tboxWork4.Size = new System.Drawing.Size(146, 19);
            this.tboxWork4.TabIndex = 15;
            // 
            // tboxWork5
            // 
            this.tboxWork5.Location = new System.Drawing.Point(131, 132);
            this.tboxWork5.Name = "tboxWork5";
            this.tboxWork5.Size = new System.Drawing.Size(146, 19);
            this.tboxWork5.TabIndex = 19;
            // 
            // tboxWork6
            // 
            this.tboxWork6.Location = new System.Drawing.Point(399, 132);
            this.tboxWork6.Name = "tboxWork6";
            this.tboxWork6.Size = new System.Drawing.Size(146, 19);
            this.tboxWork6.TabIndex = 23;
            // 
            // tboxWork7
            // 
            this.tboxWork7.Location = new System.Drawing.Point(131, 177);
            this.tboxWork7.Name = "tboxWork7";
            this.tboxWork7.Size = new System.Drawing.Size(146, 19);
            this.tboxWork7.TabIndex = 27;
            // 
            // tboxWork8
            // 
            this.tboxWork8.Location = new System.Drawing.Point(399, 177);
            this.tboxWork8.Name = "tboxWork8";
            this.tboxWork8.Size = new System.Drawing.Size(146, 19);
            this.tboxWork8.TabIndex = 31;
            // 
            // tboxWork2Short
            // 
            this.tboxWork2Short.Location = new System.Drawing.Point(399, 64);
            this.tboxWork2Short.Name = "tboxWork2Short";
            this.tboxWork2Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork2Short.TabIndex = 9;
            // 
            // tboxWork3Short
            // 
            this.tboxWork3Short.Location = new System.Drawing.Point(131, 108);
            this.tboxWork3Short.Name = "tboxWork3Short";
            this.tboxWork3Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork3Short.TabIndex = 13;
            // 
            // tboxWork4Short
            // 
            this.tboxWork4Short.Location = new System.Drawing.Point(399, 108);
            this.tboxWork4Short.Name = "tboxWork4Short";
            this.tboxWork4Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork4Short.TabIndex = 17;
            // 
            // tboxWork5Short
            // 
            this.tboxWork5Short.Location = new System.Drawing.Point(131, 154);
            this.tboxWork5Short.Name = "tboxWork5Short";
            this.tboxWork5Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork5Short.TabIndex = 21;
            // 
            // tboxWork6Short
            // 
            this.tboxWork6Short.Location = new System.Drawing.Point(399, 154);
            this.tboxWork6Short.Name = "tboxWork6Short";
            this.tboxWork6Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork6Short.TabIndex = 25;
            // 
            // tboxWork7Short
            // 
            this.tboxWork7Short.Location = new System.Drawing.Point(131, 198);
            this.tboxWork7Short.Name = "tboxWork7Short";
            this.tboxWork7Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork7Short.TabIndex = 29;
            // 
            // tboxWork8Short
            // 
            this.tboxWork8Short.Location = new System.Drawing.Point(399, 198);
            this.tboxWork8Short.Name = "tboxWork8Short";
            this.tboxWork8Short.Size = new System.Drawing.Size(96, 19);
            this.tboxWork8Short.TabIndex = 33;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(334, 257);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(102, 25);
            this.btnSave.TabIndex = 37;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(443, 257);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(102, 25);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(12, 232);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(191, 25);
            this.btnDefault.TabIndex = 36;
            this.btnDefault.Text = "表示設定をデフォルトの値に戻す(&D)";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // DlgDisplaySetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(570, 294);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tboxWork8Short);
            this.Controls.Add(this.tboxWork7Short);
            this.Controls.Add(this.tboxWork6Short);
            this.Controls.Add(this.tboxWork5Short);
            this.Controls.Add(this.tboxWork4Short);
            this.Controls.Add(this.tboxWork3Short);
            this.Controls.Add(this.tboxWork2Short);
            this.Controls.Add(this.tboxWork8);
            this.Controls.Add(this.tboxWork7);
            this.Controls.Add(this.tboxWork6);
            this.Controls.Add(this.tboxWork5);
            this.Controls.Add(this.tboxWork4);
            this.Controls.Add(this.tboxWork3);
            this.Controls.Add(this.tboxWork2);
            this.Controls.Add(this.tboxWork1Short);
            this.Controls.Add(this.tboxWork1);
            this.Controls.Add(this.combImageType);
            this.Controls.Add(this.tboxCompanyName);
            this.Controls.Add(this.lblImageType);
            this.Controls.Add(this.lblWork8Short);
            this.Controls.Add(this.lblWork7Short);
            this.Controls.Add(this.lblWork8);
            this.Controls.Add(this.lblWork7);
            this.Controls.Add(this.lblWork6Short);
            this.Controls.Add(this.lblWork5Short);
            this.Controls.Add(this.lblWork6);
            this.Controls.Add(this.lblWork5);
            this.Controls.Add(this.lblWork3);
            this.Controls.Add(this.lblWork2Short);
            this.Controls.Add(this.lblWork4Short);
            this.Controls.Add(this.lblWork3Short);
            this.Controls.Add(this.lblWork4);
            this.Controls.Add(this.lblWork1Short);
            this.Controls.Add(this.lblWork2);
            this.Controls.Add(this.lblWork1);
            this.Controls.Add(this.lblCompanyName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgDisplaySetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "表示設定";
            this.Load += new System.EventHandler(this.DlgDisplaySetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.Label lblWork1;
        private System.Windows.Forms.Label lblWork2;
        private System.Windows.Forms.Label lblWork1Short;
        private System.Windows.Forms.Label lblWork4;
        private System.Windows.Forms.Label lblWork3Short;
        private System.Windows.Forms.Label lblWork4Short;
        private System.Windows.Forms.Label lblWork2Short;
        private System.Windows.Forms.Label lblWork3;
        private System.Windows.Forms.Label lblWork6;
        private System.Windows.Forms.Label lblWork5;
        private System.Windows.Forms.Label lblWork6Short;
        private System.Windows.Forms.Label lblWork5Short;
        private System.Windows.Forms.Label lblWork8;
        private System.Windows.Forms.Label lblWork7;
        private System.Windows.Forms.Label lblWork8Short;
        private System.Windows.Forms.Label lblWork7Short;
        private System.Windows.Forms.Label lblImageType;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox tboxCompanyName;
        private System.Windows.Forms.ComboBox combImageType;
        private System.Windows.Forms.TextBox tboxWork1;
        private System.Windows.Forms.TextBox tboxWork1Short;
        private System.Windows.Forms.TextBox tboxWork2;
        private System.Windows.Forms.TextBox tboxWork3;
        private System.Windows.Forms.TextBox tboxWork4;
        private System.Windows.Forms.TextBox tboxWork5;
        private System.Windows.Forms.TextBox tboxWork6;
        private System.Windows.Forms.TextBox tboxWork7;
        private System.Windows.Forms.TextBox tboxWork8;
        private System.Windows.Forms.TextBox tboxWork2Short;
        private System.Windows.Forms.TextBox tboxWork3Short;
        private System.Windows.Forms.TextBox tboxWork4Short;
        private System.Windows.Forms.TextBox tboxWork5Short;
        private System.Windows.Forms.TextBox tboxWork6Short;
        private System.Windows.Forms.TextBox tboxWork7Short;
        private System.Windows.Forms.TextBox tboxWork8Short;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDefault;
    }
}
