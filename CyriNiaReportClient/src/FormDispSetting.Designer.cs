namespace CyriNiaReportClient
{
    partial class FormDispSetting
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
            this.label_CompanyName = new System.Windows.Forms.Label();
            this.textBox_CompanyName = new System.Windows.Forms.TextBox();
            this.dataGridView_Grid = new System.Windows.Forms.DataGridView();
            this.Column_Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Tag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // label_CompanyName
            // 
            this.label_CompanyName.AutoSize = true;
            this.label_CompanyName.Location = new System.Drawing.Point(12, 15);
            this.label_CompanyName.Name = "label_CompanyName";
            this.label_CompanyName.Size = new System.Drawing.Size(41, 12);
            this.label_CompanyName.TabIndex = 0;
            this.label_CompanyName.Text = "会社名";
            // 
            // textBox_CompanyName
            // 
            this.textBox_CompanyName.Location = new System.Drawing.Point(80, 12);
            this.textBox_CompanyName.Name = "textBox_CompanyName";
            this.textBox_CompanyName.Size = new System.Drawing.Size(260, 19);
            this.textBox_CompanyName.TabIndex = 1;
            // 
            // dataGridView_Grid
            // 
            this.dataGridView_Grid.AllowUserToAddRows = false;
            this.dataGridView_Grid.AllowUserToDeleteRows = false;
            this.dataGridView_Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Index,
            this.Column_Tag,
            this.Column_Name});
            this.dataGridView_Grid.Location = new System.Drawing.Point(12, 40);
            this.dataGridView_Grid.Name = "dataGridView_Grid";
            this.dataGridView_Grid.RowHeadersVisible = false;
            this.dataGridView_Grid.RowTemplate.Height = 21;
            this.dataGridView_Grid.Size = new System.Drawing.Size(328, 210);
            this.dataGridView_Grid.TabIndex = 2;
            // 
            // Column_Index
            // 
            this.Column_Index.DataPropertyName = "Index";
            this.Column_Index.HeaderText = "表示順";
            this.Column_Index.Name = "Column_Index";
            this.Column_Index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_Index.Width = 60;
            // 
            // Column_Tag
            // 
            this.Column_Tag.DataPropertyName = "Tag";
            this.Column_Tag.HeaderText = "業務フラグ";
            this.Column_Tag.Name = "Column_Tag";
            this.Column_Tag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_Tag.Width = 70;
            // 
            // Column_Name
            // 
            this.Column_Name.DataPropertyName = "Name";
            this.Column_Name.HeaderText = "表示名";
            this.Column_Name.Name = "Column_Name";
            this.Column_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_Name.Width = 175;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(184, 260);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(265, 260);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // FormDispSetting
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(352, 295);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.dataGridView_Grid);
            this.Controls.Add(this.textBox_CompanyName);
            this.Controls.Add(this.label_CompanyName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDispSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "表示設定";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_CompanyName;
        private System.Windows.Forms.TextBox textBox_CompanyName;
        private System.Windows.Forms.DataGridView dataGridView_Grid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Index;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Tag;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Name;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
