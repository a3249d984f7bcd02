/*
 * Edits the display settings kept in the database: a company name, eight work-item names with
 * matching short names, and an image type. The constructor fills the image-type list and shows the
 * built-in defaults. The Load handler then reads the stored settings through the PostgresConf and
 * overwrites those defaults, closing the dialog with an error message if reading fails. The
 * default button restores the built-in values on screen only. Save gathers the fields, in order 1
 * to 8, into two arrays and writes them with the image type, closing only when the write succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyriNiaReportLib;

namespace CyriNiaReportConnect
{
    public partial class DlgDisplaySetting :Form
    {
        /// <summary>
        /// Database connection settings given to the constructor, used for both reading and saving.
        /// </summary>
        private PostgresConf m_db_conf;

        public DlgDisplaySetting(PostgresConf db_conf)
        {
            InitializeComponent();

            this.m_db_conf = db_conf;
            // The items must be in the list before SetDefaultValue runs, so that selecting
            // DefaultImageType can find a matching item.
            this.combImageType.Items.AddRange(DisplaySetting.ImageTypeArray);
            this.SetDefaultValue();
        }

        /// <summary>
        /// Runs after the constructor, so any stored values replace the defaults shown.
        /// </summary>
        private void DlgDisplaySetting_Load(object sender, EventArgs e)
        {
            try
            {
                DisplaySetting ds = new DisplaySetting();
                ds.GetData(this.m_db_conf);

                // Only when a work-name array was read are the company name and all sixteen name
                // fields replaced; otherwise the defaults stay. Indexes 0 to 7 assume each array
                // holds at least eight entries.
                if (ds.WorkNameArray != null)
                {
                    this.tboxCompanyName.Text = ds.CompanyName;
                    this.tboxWork1.Text = ds.WorkNameArray[0];
                    this.tboxWork2.Text = ds.WorkNameArray[1];
                    this.tboxWork3.Text = ds.WorkNameArray[2];
                    this.tboxWork4.Text = ds.WorkNameArray[3];
                    this.tboxWork5.Text = ds.WorkNameArray[4];
                    this.tboxWork6.Text = ds.WorkNameArray[5];
                    this.tboxWork7.Text = ds.WorkNameArray[6];
                    this.tboxWork8.Text = ds.WorkNameArray[7];

                    this.tboxWork1Short.Text = ds.WorkShortNameArray[0];
                    this.tboxWork2Short.Text = ds.WorkShortNameArray[1];
                    this.tboxWork3Short.Text = ds.WorkShortNameArray[2];
                    this.tboxWork4Short.Text = ds.WorkShortNameArray[3];
                    this.tboxWork5Short.Text = ds.WorkShortNameArray[4];
                    this.tboxWork6Short.Text = ds.WorkShortNameArray[5];
                    this.tboxWork7Short.Text = ds.WorkShortNameArray[6];
                    this.tboxWork8Short.Text = ds.WorkShortNameArray[7];
                }

                // IndexOf gives -1 when the stored type is not among the list items, for example
                // an unknown or missing value, and that case falls back to the default type.
                int index = this.combImageType.Items.IndexOf(ds.ImageType);
                if (0 <= index && index < this.combImageType.Items.Count)
                {
                    this.combImageType.SelectedIndex = index;
                }
                else
                {
                    this.combImageType.SelectedItem = DisplaySetting.DefaultImageType;
                }
            }
            catch (MdrException mdrExp)
            {
                // MdrException carries a number, shown before the message as "number:message"; any
                // other exception shows only its message.
                MessageBox.Show(String.Format(
                    "{0}:{1}", mdrExp.Num, mdrExp.Message),
                    "表示設定データのロード",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // The dialog is closed rather than left open with defaults that could be mistaken
                // for stored values.
                this.Close();
            }
            catch (Exception exp)
            {
                MessageBox.Show(String.Format(
                    "{0}", exp.Message),
                    "表示設定データのロード",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                this.Close();
            }
        }

        /// <summary>
        /// Asks for confirmation first, because resetting discards everything typed into the
        /// fields. Nothing is written until Save is pressed.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            DialogResult resdp = MessageBox.Show(
                "表示設定をデフォルトの値に戻しますか？",
                Define.AppCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (resdp == DialogResult.Yes)
            {
                this.SetDefaultValue();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!this.CheckData())
            {
                return;
            }

            // Called after the early return, so every path past this point reaches the matching
            // permit call in the finally block, whether SetDb succeeds or throws.
            Program.ForbidKillByResidentProgram();

            try
            {
                // Array position 0 holds field 1 and position 7 holds field 8, the same order the
                // Load handler reads back.
                string[] workNameArray = {
                  this.tboxWork1.Text,
                  this.tboxWork2.Text,
                  this.tboxWork3.Text,
                  this.tboxWork4.Text,
                  this.tboxWork5.Text,
                  this.tboxWork6.Text,
                  this.tboxWork7.Text,
                  this.tboxWork8.Text
                };

                string[] workShortNameArray = {
                  this.tboxWork1Short.Text,
                  this.tboxWork2Short.Text,
                  this.tboxWork3Short.Text,
                  this.tboxWork4Short.Text,
                  this.tboxWork5Short.Text,
                  this.tboxWork6Short.Text,
                  this.tboxWork7Short.Text,
                  this.tboxWork8Short.Text
                };

                DisplaySetting ds = new DisplaySetting();
                // With the DropDownList style the user cannot type, so Text is one of the list
                // items, or empty if none is selected.
                ds.SetDb(
                      this.m_db_conf,
                      this.tboxCompanyName.Text,
                      workNameArray,
                      workShortNameArray,
                      this.combImageType.Text
                      );
                // 保存できたときだけ閉じる (失敗したときは入力を残して、やり直せるようにする)
                this.Close();
            }
            catch (MdrException mdrExp)
            {
                // The dialog stays open on either error, so the user's input is kept for another
                // try.
                MessageBox.Show(String.Format(
                    "{0}:{1}", mdrExp.Num, mdrExp.Message),
                    "表示設定のDB登録",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (Exception exp)
            {
                MessageBox.Show(String.Format(
                    "{0}", exp.Message),
                    "表示設定のDB登録",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                Program.PermitKillByResidentProgram();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ;
        }

        /// <summary>
        /// Shared by the constructor and the default button. It changes only the fields on screen,
        /// and DefaultImageType is selected only if it matches an item in the list.
        /// </summary>
        private void SetDefaultValue()
        {
            this.tboxCompanyName.Text = DisplaySetting.DefaultCompanyName;
            this.tboxWork1.Text = DisplaySetting.DefaultWorkNameArray[0];
            this.tboxWork2.Text = DisplaySetting.DefaultWorkNameArray[1];
            this.tboxWork3.Text = DisplaySetting.DefaultWorkNameArray[2];
            this.tboxWork4.Text = DisplaySetting.DefaultWorkNameArray[3];
            this.tboxWork5.Text = DisplaySetting.DefaultWorkNameArray[4];
            this.tboxWork6.Text = DisplaySetting.DefaultWorkNameArray[5];
            this.tboxWork7.Text = DisplaySetting.DefaultWorkNameArray[6];
            this.tboxWork8.Text = DisplaySetting.DefaultWorkNameArray[7];

            this.tboxWork1Short.Text = DisplaySetting.DefaultWorkShortNameArray[0];
            this.tboxWork2Short.Text = DisplaySetting.DefaultWorkShortNameArray[1];
            this.tboxWork3Short.Text = DisplaySetting.DefaultWorkShortNameArray[2];
            this.tboxWork4Short.Text = DisplaySetting.DefaultWorkShortNameArray[3];
            this.tboxWork5Short.Text = DisplaySetting.DefaultWorkShortNameArray[4];
            this.tboxWork6Short.Text = DisplaySetting.DefaultWorkShortNameArray[5];
            this.tboxWork7Short.Text = DisplaySetting.DefaultWorkShortNameArray[6];
            this.tboxWork8Short.Text = DisplaySetting.DefaultWorkShortNameArray[7];

            this.combImageType.SelectedItem = DisplaySetting.DefaultImageType;
        }

        private Boolean CheckData()
        {
            return true;
        }
    }
}
