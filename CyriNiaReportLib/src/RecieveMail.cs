/*
 * Stores mails parsed by OpenPop in the rcv_mails PostgreSQL table and reads them back. Append
 * takes the sent date, subject, sender address and a plain-text body from the message. It inserts
 * them inside a locked transaction and returns the generated receive number. GetText searches
 * nested MIME parts for the body, and GetMessage loads one row by number into a MailData.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Npgsql;                   // DBコントロール用
using OpenPop.Pop3;             // POP3通信用
using OpenPop.Mime;             // メール解析イベントを置くのに必要
using OpenPop.Mime.Header;      // メールヘッダ用


namespace CyriNiaReportLib
{
    /// <summary>
    /// 受信メールクラス
    /// </summary>
    public class RecieveMail
    {
        /// <summary>
        /// 受信メールテーブル名
        /// </summary>
        private static readonly string c_rcv_mail_table = "rcv_mails";

        /// <summary>
        /// テキストプレーン
        /// </summary>
        private static readonly string c_text_plain = "text/plain";

        /// <summary>
        /// 受信メールの情報をDBに追加する
        /// </summary>
        /// <param name="data_base">DB</param>
        /// <param name="rcv_mail">OpenPopのAPI</param>
        /// <returns>追加したレコードの受信番号</returns>
        public static int Append(MngrDb data_base, OpenPop.Mime.Message rcv_mail)
        {
            // メール受信日時
            DateTime date = rcv_mail.Headers.DateSent;
            // メール本文
            string body = GetText(rcv_mail.MessagePart);
            // 件名
            string subject = rcv_mail.Headers.Subject;
            // 送信メールアドレス
            string address = "";
            // The sender address stays empty when there is no From header or it holds no valid
            // address.
            if (rcv_mail.Headers.From != null && rcv_mail.Headers.From.HasValidMailAddress)
            {
                address = rcv_mail.Headers.From.MailAddress.Address;
            }

            int rcv_mail_id = 0;
            try
            {
                // The ACCESS EXCLUSIVE lock is held until COMMIT or ROLLBACK, so inserts from
                // other sessions wait until this transaction ends.
                data_base.ExecuteNonQuery("BEGIN;");
                // 受信メールテーブルに他からINSERTできないように
                data_base.ExecuteNonQuery("LOCK " + c_rcv_mail_table + " IN ACCESS EXCLUSIVE MODE;");

                using (NpgsqlCommand cmd = new NpgsqlCommand())
                {
                    // rcv_mail_id is filled by the column default and handed back through
                    // RETURNING. ExecuteScalar reads that value as the method's result.
                    string sql =
                      "INSERT INTO " + c_rcv_mail_table
                        + "(rcv_mail_id,rcv_date,subject,body,address)"
                        + "VALUES(DEFAULT,:date,:subject,:body,:address)"
                        + " RETURNING rcv_mail_id;";

                    cmd.CommandText = sql;
                    // The date is bound as a timestamp with time zone. The subject, body and
                    // address are bound as named text parameters rather than placed in the SQL
                    // string.
                    NpgsqlParameter p = new Npgsql.NpgsqlParameter("date", NpgsqlTypes.NpgsqlDbType.TimestampTZ);
                    p.Value = date;
                    cmd.Parameters.Add(p);
                    p = new Npgsql.NpgsqlParameter("subject", NpgsqlTypes.NpgsqlDbType.Text);
                    p.Value = subject;
                    cmd.Parameters.Add(p);
                    p = new Npgsql.NpgsqlParameter("body", NpgsqlTypes.NpgsqlDbType.Text);
                    p.Value = body;
                    cmd.Parameters.Add(p);
                    p = new Npgsql.NpgsqlParameter("address", NpgsqlTypes.NpgsqlDbType.Text);
                    p.Value = address;
                    cmd.Parameters.Add(p);
                    rcv_mail_id = (int)data_base.ExecuteScalar(cmd);
                }

                data_base.ExecuteNonQuery("COMMIT;");
            }
            catch (Exception ex)
            {
                // Any failure rolls back the transaction and is rethrown as MdrException 1501
                // carrying the original message. If the rollback itself throws, that exception
                // propagates instead.
                data_base.ExecuteNonQuery("ROLLBACK WORK;");
                throw new MdrException(1501, ex.Message);
            }
            return rcv_mail_id;
        }

        /// <summary>
        /// 受信メールの情報を取得する
        /// </summary>
        /// <param name="data_base"></param>
        /// <param name="rcv_mail_id">受信番号</param>
        /// <returns>MailData</returns>
        public MailData GetMessage(MngrDb data_base, int rcv_mail_id)
        {
            // Returns null when no row has this number. Otherwise the first four columns of the
            // row, in table order, fill the MailData.
            string sql = String.Format(
                "SELECT * FROM {0} WHERE rcv_mail_id = {1};", c_rcv_mail_table, rcv_mail_id);
            MailData data = null;
            using (NpgsqlDataReader reader = data_base.ExecuteReader(sql))
            {
                if (reader.Read() && reader.FieldCount > 0)
                {
                    data = new MailData((int)reader[0], (string)reader[1], (string)reader[2], (string)reader[3]);
                }
            }
            return data;
        }

        /// <summary>
        /// プレーンテキストを取得する
        /// </summary>
        /// <param name="msg_part">OpenPopのAPI</param>
        /// <returns>プレーンテキスト</returns>
        public static string GetText(MessagePart msg_part)
        {
            string bodyText = "";
            // For a multipart part, children are scanned in order. The first direct text/plain
            // child wins at once, and a nested multipart child is searched recursively and wins if
            // it gives non-empty text. Example: mixed[alternative[text/plain, text/html],
            // attachment] returns the plain part inside the alternative.
            if (msg_part.IsMultiPart)
            {
                foreach (MessagePart part in msg_part.MessageParts)
                {
                    if (part.ContentType.MediaType == c_text_plain)
                    {
                        bodyText = RecieveMail.GetText(part);
                        break;
                    }
                    // 入れ子の multipart (mixed の中の alternative など) の中も探す
                    if (part.IsMultiPart)
                    {
                        bodyText = RecieveMail.GetText(part);
                        if (bodyText != "")
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // A single part counts only if it is text/plain, decoded with its own body
                // encoding. Anything else, such as an HTML-only mail, gives an empty string.
                if (msg_part.ContentType.MediaType == c_text_plain)
                {
                    bodyText = msg_part.BodyEncoding.GetString(msg_part.Body);
                }
            }

            return bodyText;
        }
    }
}
