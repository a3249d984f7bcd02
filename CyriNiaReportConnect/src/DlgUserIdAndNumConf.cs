/*
 * Shows and re-registers a user ID and product number. On load the two boxes are filled from
 * UserIdAndNumber.ReadRegisteredUserIdAndNumber; Register saves the pair only after KeyConfirm
 * accepts it.
 */
using System;
using System.Windows.Forms;
using CyriNiaReportLib;

namespace CyriNiaReportConnect
{
    public partial class DlgUserIdAndNumConf : Form
    {
        public DlgUserIdAndNumConf()
        {
            InitializeComponent();
        }

        private void DlgUserIdAndNumConf_Load(object sender, EventArgs e)
        {
            // Both locals must be assigned before being passed by ref, so the boxes stay empty if
            // the read leaves them unchanged.
            string user_id = "";
            string number = "";

            // 登録済みのユーザーIDと製品番号を表示
            UserIdAndNumber.ReadRegisteredUserIdAndNumber(ref user_id, ref number);
            this.tboxUserId.Text = user_id;
            this.tboxNumber.Text = number;
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // キーの確認が取れたときだけ登録する
            if (UserIdAndNumber.KeyConfirm(this.tboxUserId.Text, this.tboxNumber.Text) != true)
            {
                MessageBox.Show("ユーザーIDと製品番号が正しくありません。",
                    Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The write is bracketed by Program.ForbidKillByResidentProgram and
            // PermitKillByResidentProgram.
            Program.ForbidKillByResidentProgram();
            bool bret = UserIdAndNumber.WriteRegisteredUserIdAndNumber(this.tboxUserId.Text, this.tboxNumber.Text);
            Program.PermitKillByResidentProgram();

            if (bret != true)
            {
                MessageBox.Show("ユーザーIDと製品番号を保存することができませんでした。",
                    Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // After a save failure the warning is shown and the dialog still closes; only a
            // rejected key keeps it open.
            this.Close();
        }
    }
}
