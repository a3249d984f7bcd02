/*
 * Holds the SMTP settings for notification mail as read-only properties, filled either by
 * constructor arguments or from a one-row DataTable. GetDataTable writes them back to a table
 * named MailClient with the same column names, so the two directions round-trip. Only the
 * DataTable constructor supplies fallbacks: an empty or non-numeric port becomes 0, and a missing
 * SSL column means SSL on. ToString lists every setting except the password.
 */
using System;
using System.Data;
using System.Linq;

namespace CyriNiaReportClient.Info
{
    /// <summary>
    /// 通知メール設定情報
    /// </summary>
    public class MailClientInfo
    {
        /// <summary>
        /// Assigned only in the DataTable constructor; returns true for null, DBNull (its ToString
        /// is "") and empty strings.
        /// </summary>
        Predicate<object> NullCheck;

        /// <summary>
        /// インスタンスを生成
        /// </summary>
        public MailClientInfo() { }

        /// <summary>
        /// インスタンスを生成(SSLオン)
        /// </summary>
        /// <param name="smtpHost">SMTPホスト名</param>
        /// <param name="smtpPort">SMTPポート番号</param>
        /// <param name="userName">SMTPサーバーのユーザーID</param>
        /// <param name="userPass">SMTPサーバーのユーザーパスワード</param>
        /// <param name="mailAddress">自メールアドレス</param>
        /// <param name="sendTO">送信先メールアドレス</param>
        public MailClientInfo(string smtpHost, int smtpPort, string userName, string userPass, string mailAddress, string sendTO)
        {
            this.SmtpHost = smtpHost;
            this.SmtpPort = smtpPort;
            this.UserName = userName;
            this.UserPass = userPass;
            this.MailAddress = mailAddress;
            this.SendTO = sendTO;
            this.SSL = true;
        }

        /// <summary>
        /// インスタンスを生成(SSL指定)
        /// </summary>
        /// <param name="smtpHost">SMTPホスト名</param>
        /// <param name="smtpPort">SMTPポート番号</param>
        /// <param name="userName">SMTPサーバーのユーザーID</param>
        /// <param name="userPass">SMTPサーバーのユーザーパスワード</param>
        /// <param name="mailAddress">自メールアドレス</param>
        /// <param name="sendTO">送信先メールアドレス</param>
        /// <param name="ssl">SSLの有効</param>
        public MailClientInfo(string smtpHost, int smtpPort, string userName, string userPass, string mailAddress, string sendTO, bool ssl)
        {
            this.SmtpHost = smtpHost;
            this.SmtpPort = smtpPort;
            this.UserName = userName;
            this.UserPass = userPass;
            this.MailAddress = mailAddress;
            this.SendTO = sendTO;
            this.SSL = ssl;
        }

        /// <summary>
        /// データテーブルで情報を生成
        /// </summary>
        /// <param name="ClientTable">通知メール設定のデータテーブル</param>
        public MailClientInfo(DataTable ClientTable)
        {
            // With a null table, or a row count other than one, every property keeps its default:
            // null strings, port 0 and SSL false.
            if (ClientTable == null) return ;

            NullCheck = (data) => string.IsNullOrEmpty((data ?? "").ToString());

            if (ClientTable.Rows.Count == 1)
            {
                int sp = 0;
                // Field<string> gives null for a DBNull cell, but a column missing from the table
                // throws.
                this.SmtpHost = ClientTable.Rows[0].Field<string>("SmtpHost");
                // DBNull is turned into "0" and parsed to 0; "587" parses to 587, and "abc" fails
                // TryParse, leaving sp at 0.
                int.TryParse(NullCheck(ClientTable.Rows[0]["SmtpPort"])?"0":ClientTable.Rows[0]["SmtpPort"].ToString(), out sp);
                this.SmtpPort = sp;
                this.UserName = ClientTable.Rows[0].Field<string>("UserName");
                this.UserPass = ClientTable.Rows[0].Field<string>("UserPass");
                this.MailAddress = ClientTable.Rows[0].Field<string>("MailAddress");
                this.SendTO = ClientTable.Rows[0].Field<string>("SendTO");

                // 以下修正（パッチ対応SSL列がない場合はTRUEをセットする）
                if (ClientTable.Columns.Contains("SSL") == true)
                {
                    this.SSL = ClientTable.Rows[0].Field<bool>("SSL");
                }
                else
                {
                    this.SSL = true;

                }
            }
        }

        /// <summary>
        /// SMTPホスト名
        /// </summary>
        public string SmtpHost { get; private set; }

        /// <summary>
        /// SMTPポート番号
        /// </summary>
        public int SmtpPort { get; private set; }

        /// <summary>
        /// SMTPサーバーのユーザーID
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// SMTPサーバーのユーザーパスワード
        /// </summary>
        public string UserPass { get; private set; }

        /// <summary>
        /// 自メールアドレス
        /// </summary>
        public string MailAddress { get; private set; }

        /// <summary>
        /// 送信先メールアドレス
        /// </summary>
        public string SendTO { get; private set; }

        /// <summary>
        /// SSLの有効
        /// </summary>
        public bool SSL { get; private set; }

        /// <summary>
        /// DataTable型で返す
        /// </summary>
        /// <returns>通知メール設定のデータテーブル</returns>
        public DataTable GetDataTable()
        {
            // The SmtpPort column is typed short, so the int port is converted when the row is
            // added; a port above 32767 cannot be stored and the add throws.
            return new DataTable("MailClient")
            {
                Columns = {
                    {"SmtpHost",typeof(string)},
                    {"SmtpPort",typeof(short)},
                    {"UserName",typeof(string)},
                    {"UserPass",typeof(string)},
                    {"MailAddress",typeof(string)},
                    {"SendTO",typeof(string)},
                    {"SSL",typeof(bool)}},
                Rows = { { SmtpHost, SmtpPort, UserName, UserPass, MailAddress, SendTO, SSL } }
            };
        }

        /// <summary>
        /// 文字化
        /// </summary>
        /// <returns>設定内容の文字列</returns>
        public override string ToString()
        {
            // UserPass is left out of the text while every other setting is listed.
            return string.Format("SmtpHost=[{0}] SmtpPort=[{1}] UserName=[{2}] MailAddress=[{3}] SendTO=[{4}] SSL=[{5}]", SmtpHost, SmtpPort, UserName, MailAddress, SendTO ,SSL);
        }
    }
}
