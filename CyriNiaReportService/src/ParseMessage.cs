/*
 * Processes a batch of received report mails: every message is first stored in the database, then
 * each body is authenticated against the member list and parsed into daily reports and image
 * requests, and the sender gets a reply with any generated images attached. SetDB drives both
 * passes. SetRecieveMail fills an array of received-mail ids aligned by index with the message
 * list, and ParseMail stamps each id onto what it stores and on every error it raises. Failures
 * are gathered rather than thrown one by one, so a parsing failure in one message does not stop
 * the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CyriNiaReportLib;
using OpenPop.Mime;
using OpenPop.Mime.Header;

namespace CyriNiaReportService
{
    /// <summary>
    /// Static-only class with no instance state; all data moves through parameters and the shared
    /// id array.
    /// </summary>
    class ParseMessage
    {
        /// <summary>
        /// Stores all messages first, then parses each one in order. Errors from both passes are
        /// merged into one MdrExceptionList, which is thrown only after every message has been
        /// tried. With an empty message list nothing is stored and nothing is thrown.
        /// </summary>
        public static void SetDB(ConnectionConf cnct_conf, ListMemberConf mem_conf_list, List<Message> messages)
        {
            MdrExceptionList el = new MdrExceptionList();

            // Preset to -1, so a message whose insert failed still has a slot, and ParseMail runs
            // for it with -1 as its mail id.
            int[] rcv_mail_id_list = Enumerable.Repeat(-1, messages.Count).ToArray();
            try
            {
                // メールの受信日時、メールアドレス、本文をデータベースに格納する
                SetRecieveMail(cnct_conf.DbConf, messages, rcv_mail_id_list);
            }
            catch (MdrExceptionList ex)
            {
                // Adopts the storage errors as the accumulator, so the parse errors below are
                // appended to the same list instead of replacing it.
                el = ex;
            }

            for (int i = 0; i < messages.Count; i++)
            {
                try
                {
                    Message message = messages[i];
                    // メールの本文をチェックして、エラーがあればメールを返信する。
                    // 問題なければ、解析してデータベースに格納され、画像生成プロセスを呼び出して
                    // 日報、月報の画像を作成して、メールに添付して返信する。
                    ParseMail(cnct_conf, mem_conf_list, message, rcv_mail_id_list[i]);
                }
                catch (MdrException ex)
                {
                    // ParseMail wraps every failure as an MdrException, so this catch sees all of
                    // them, each carrying the member and mail ids that ParseMail set.
                    el.Add(new MdrError(ex.Date, ex.Num, ex.Message, ex.MemberId, ex.MailId));
                }
            }

            if (el.ErrorCount > 0)
            {
                // サービスがエラーログにエラーを記録してくれるので投げっぱにしておく。
                throw el;
            }
        }

        /// <summary>
        /// Inserts each message over one shared MngrDb connection and writes the returned id at the
        /// same index. A failure on one message is recorded as 1206 for database errors or 1207 for
        /// anything else, and the loop goes on to the next message.
        /// </summary>
        private static void SetRecieveMail(PostgresConf db_conf, List<Message> messages, int[] rcv_mail_id_list)
        {
            MdrExceptionList el = new MdrExceptionList();

            try
            {
                // 受信したメールをデータベースへ登録する
                using (MngrDb mngr_db = new MngrDb(db_conf))
                {
                    for (int i = 0; i < messages.Count; i++)
                    {
                        try
                        {
                            Message m = messages[i];

                            rcv_mail_id_list[i] = RecieveMail.Append(mngr_db, m);
                        }
                        catch (Npgsql.NpgsqlException ex)
                        {
                            el.Add(new MdrError(DateTime.Now, 1206, ex.Message));
                        }
                        catch (Exception ex)
                        {
                            el.Add(new MdrError(DateTime.Now, 1207, ex.Message));
                        }
                    }
                }
            }
            catch (Npgsql.NpgsqlException ex)
            {
                // Per-message errors are caught inside, so only Npgsql errors from opening or
                // disposing the connection land here; if opening failed, no ids were set.
                el.Add(new MdrError(DateTime.Now, 1208, ex.Message));
            }

            if (el.ErrorCount > 0)
            {
                // サービスがエラーログにエラーを記録してくれるので投げっぱにしておく。
                throw el;
            }
        }

        /// <summary>
        /// Handles one message end to end: authenticate the header, parse the report blocks, write
        /// daily reports, run the image generator, reply, then log. Body problems are collected as
        /// text in et (errors), eu (sum mismatches) and ew (warnings), so that one reply lists them
        /// all; at the end they are thrown together as 1204.
        /// </summary>
        private static void ParseMail(ConnectionConf cnct_conf,
            ListMemberConf mem_conf_list, Message msg, int rcv_mail_id)
        {
            // Stays -1 until the header authenticates, so errors raised before that carry -1 as
            // the member id.
            int num = -1;

            try
            {
                System.Text.RegularExpressions.Match head_m = null;
                string et = "";
                string eu = "";
                string ew = "";
                string head_line = "";
                // head_line keeps the raw header, so that it can later be replaced by masked_head
                // in the reply and the log.
                string masked_head = "";

                string mail_subject = (msg.Headers.Subject == null) ? "" : msg.Headers.Subject;

                List<DailyReport> user_dr = new List<DailyReport>();
                List<string> image_files = new List<string>();
                OutputData output_data = null;

                // Stays insert unless the header ends in upd or del; that one mode applies to
                // every report in the mail.
                Define.DbMnp dbmnp = Define.DbMnp.insert;

                String msg_text = RecieveMail.GetText(msg.MessagePart);
                msg_text = msg_text.Trim();
                if (String.IsNullOrEmpty(msg_text))
                {
                    // An empty body ends processing silently, with no reply and no error.
                    return;
                }
                System.IO.StringReader sr = new System.IO.StringReader(msg_text);

                String str;
                // seq is the 1-based number of the line last read and is quoted in error text. It
                // has to grow on every ReadLine, including the reads inside ExtractData, which
                // gets it by ref.
                Int32 seq = 1;

                // first line
                // '空白,空白'社員番号'空白,空白パスワードだけの行を検出する。
                // メール無駄読みループを避けるためのチェックになる。
                str = sr.ReadLine();
                str = str.Trim();
                while (str == "")
                {
                    str = sr.ReadLine();
                    seq++;
                    if (str == null)
                    {
                        return;
                    }
                    str = str.Trim();
                }
                // The header is an uppercase X with the staff digits, a comma, an uppercase Z with
                // the password, and optionally a comma plus upd or del in any letter case; the
                // anchors allow nothing else on the line.
                head_m = System.Text.RegularExpressions.Regex.Match(str,
                    "^" +
                    Define.Regex.Space +
                    "[X]" +
                    Define.Regex.Space +
                    "([0-9]+)" +
                    Define.Regex.Space +
                    "," +
                    Define.Regex.Space +
                    "[Z]" +
                    Define.Regex.Space +
                    "(" + Define.Regex.Password + ")" +
                    "(" +
                    Define.Regex.Space +
                    "," +
                    Define.Regex.Space +
                    "(([uU][pP][dD])|([dD][eE][lL])))?" +
                    "$");
                if (head_m.Success)
                {
                    // A digit run too long for Int32 throws here, and the outer catch turns it
                    // into error 1205.
                    num = Convert.ToInt32(head_m.Groups[1].Value);
                    if (!mem_conf_list.Authenticate(num, head_m.Groups[2].Value))
                    {
                        //メンバーリストに無い場合はメールを解読しない。
                        throw new MdrException(1201,
                            string.Format("メンバー認証エラー : From={0},Subject={1} 社員番号とパスワードの組み合わせが存在しません。", msg.Headers.From, mail_subject)
                            );
                    }
                    head_line = str;
                    // The password span is replaced by a fixed eight asterisks, which hides its
                    // length too; for example, five characters at index 7 become eight stars at
                    // index 7.
                    masked_head = str.Remove(head_m.Groups[2].Index, head_m.Groups[2].Length).Insert(head_m.Groups[2].Index, "********");
                    // Created only after a successful header, and every failing path above throws
                    // first, so output_data is non-null for the rest of the method.
                    output_data = new OutputData(cnct_conf.DbConf, num, rcv_mail_id);
                    // Group numbers follow the parentheses: 1 is the staff number, 2 the password,
                    // 3 the optional suffix, 4 its alternation, 5 "upd", 6 "del". With no suffix
                    // both are empty and the mode stays insert.
                    if (head_m.Groups[5].Value != "")
                    {
                        dbmnp = Define.DbMnp.update;
                    }
                    else if (head_m.Groups[6].Value != "")
                    {
                        dbmnp = Define.DbMnp.delete;
                    }
                }
                else
                {
                    // Both authentication failures throw before any reply is built, so the sender
                    // gets no answer mail.
                    throw new MdrException(1202,
                        string.Format("メンバー認証エラー : From={0},Subject={1} 社員番号とパスワードのフォーマットが違います。", msg.Headers.From, mail_subject)
                        );
                }

                // second line
                do
                {
                    // Moves to the first non-blank line after the header; a mail that holds only
                    // the header ends here with no reply.
                    str = sr.ReadLine();
                    seq++;
                    if (str == null)
                    {
                        return;
                    }
                    str = str.Trim();
                } while (str == "");

                //全施行
                while (str != null)
                {
                    // Skips blank lines; if the text runs out, str is null and the else branch
                    // further down handles the end of input.
                    while (str == "")
                    {
                        seq++;
                        str = sr.ReadLine();
                        if (str == null)
                        {
                            break;
                        }
                        str = str.Trim();
                    }

                    if (!string.IsNullOrEmpty(str))
                    {
                        if (str[0] == 'R')
                        {
                            // A block header is R with the report type digits, a comma, then Y
                            // with an eight-digit date split into year, month and day groups.
                            head_m = System.Text.RegularExpressions.Regex.Match(str,
                                "^" +
                                Define.Regex.Space +
                                "[R]" +
                                Define.Regex.Space +
                                "([0-9]+)" +
                                Define.Regex.Space +
                                "," +
                                Define.Regex.Space +
                                "[Y]" +
                                Define.Regex.Space +
                                "([0-9]{4})([0-9]{2})([0-9]{2})" +
                                Define.Regex.Space +
                                "$");

                            if (head_m.Success)
                            {
                                Int32 report_type = Convert.ToInt32(head_m.Groups[1].Value);
                                DateTime date = DateTime.Now;
                                try
                                {
                                    // Builds yyyy/mm/dd and parses it with the current culture; an
                                    // impossible date such as month 13 throws, and that stops
                                    // parsing the rest of the body.
                                    date = Convert.ToDateTime(head_m.Groups[2].Value
                                        + "/" + head_m.Groups[3].Value + "/" + head_m.Groups[4].Value);
                                }
                                catch (Exception)
                                {
                                    et += seq.ToString() + " 行目: 無効な日付です。Yyyyymmdd\n";
                                    break;
                                }

                                bool sum_differs = true;
                                string next_ret = "";
                                string dr_et = "";
                                string dr_ev = "";
                                if (report_type == 1)
                                {
                                    // 入力日付、作業時間の値チェック
                                    // 入力された作業内容の関連づけ
                                    // DailyReportオブジェクトの作成
                                    DailyReport dr = new DailyReport(num, date, rcv_mail_id);

                                    sum_differs = true;
                                    next_ret = "";
                                    dr_et = "";
                                    dr_ev = "";
                                    // ExtractData reads the block's lines from the same reader and
                                    // reports back through the ref parameters. As r is used here,
                                    // 1 means the line after the block is already in next_ret, and
                                    // 2 means parsing stops; any other value falls through to the
                                    // read at the loop bottom.
                                    int r = dr.ExtractData(sr, ref next_ret, ref sum_differs, ref seq, ref dr_et, ref dr_ev);

                                    if (sum_differs)
                                    {
                                        eu += "\n作業時間の合計値が合計値 S と異なります\n";
                                    }

                                    if (dbmnp == Define.DbMnp.insert ||
                                        dbmnp == Define.DbMnp.update)
                                    {
                                        // A delete needs only the date, so an empty work list
                                        // counts as an error only for insert and update.
                                        if (dr.Works.Count == 0)
                                        {
                                            dr_et += "作業内容が書かれていません。\n";
                                        }
                                    }

                                    if (dr_ev != "")
                                    {
                                        ew += dr_ev;
                                    }

                                    // A report with any error stays out of user_dr and is never
                                    // written; warnings alone do not exclude it.
                                    if (dr_et != "")
                                    {
                                        et += dr_et;
                                    }
                                    else
                                    {
                                        user_dr.Add(dr);
                                    }

                                    if (r == 1)
                                    {
                                        str = next_ret;
                                        // Skips the read at the loop bottom, because next_ret
                                        // already holds the next line, which has not been handled
                                        // yet.
                                        continue;
                                    }
                                    else if (r == 2)
                                    {
                                        break;
                                    }
                                }
                                else if (report_type == 2)
                                {
                                    // 入力日付、作業時間の値チェック
                                    // 入力された作業内容の関連づけ
                                    // DailyReportオブジェクトの作成
                                    DailyReport dr = new DailyReport(num, date, rcv_mail_id);

                                    // Type 2 and type 3 blocks are read only to move past them;
                                    // their errors and sums are discarded, and only an image
                                    // request for the date is queued.
                                    int r = dr.ExtractData(sr, ref next_ret, ref sum_differs, ref seq, ref dr_et, ref dr_ev);

                                    // 月報の場合、本文の体裁は無視し、時間も無視する。
                                    output_data.Items.Add(new OutputDataItem(Define.TYPE_DAILY, date));

                                    if (r == 1)
                                    {
                                        str = next_ret;
                                        continue;
                                    }
                                    else if (r == 2)
                                    {
                                        break;
                                    }
                                }
                                else if (report_type == 3)
                                {
                                    // 入力日付、作業時間の値チェック
                                    // 入力された作業内容の関連づけ
                                    // DailyReportオブジェクトの作成
                                    DailyReport dr = new DailyReport(num, date, rcv_mail_id);

                                    int r = dr.ExtractData(sr, ref next_ret, ref sum_differs, ref seq, ref dr_et, ref dr_ev);

                                    // 月報の場合、本文の体裁は無視し、時間も無視する。
                                    output_data.Items.Add(new OutputDataItem(Define.TYPE_MONTHLY, date));

                                    if (r == 1)
                                    {
                                        str = next_ret;
                                        continue;
                                    }
                                    else if (r == 2)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // An unknown type, like a malformed R line below, ends
                                    // parsing, but blocks accepted so far are still written.
                                    et += seq.ToString() + " 行目: 指定したレポートタイプは存在しません。\n";
                                    break;
                                }
                            }
                            else
                            {
                                et += seq.ToString() + " 行目: フォーマットが違います。Rnnn,Yyyyymmdd\n";
                                break;
                            }
                        }
                        else if ((str[0] == '/') && (str.Length > 1) && (str[1] == '*'))
                        {
                            if ((user_dr.Count == 0) && (output_data.Items.Count == 0))
                            {
                                et += seq.ToString() + " 行目以降本文がありません。\n";
                            }
                            break;
                        }
                    }
                    else
                    {
                        // Reached only with str null, because the blank-skip above exits on a
                        // non-empty line or at end of input.
                        if ((user_dr.Count == 0) && (output_data.Items.Count == 0))
                        {
                            et += seq.ToString() + " 行目以降本文がありません。\n";
                        }
                    }

                    if (str != null)
                    {
                        // Advances one line, and a null here ends the outer loop; Trim is applied
                        // only to non-empty strings, so null stays null.
                        str = sr.ReadLine();
                        seq++;
                        if (!string.IsNullOrEmpty(str))
                        {
                            str = str.Trim();
                        }
                    }
                }

                //全施行終わり

                //身直用に出力データをデータベースに格納する。

                string okr = "";
                // Each report is written on its own: a failure adds text to et without stopping
                // the rest, and okr lists the dates that succeeded.
                foreach (DailyReport dr in user_dr)
                {
                    try
                    {
                        // データベースの更新、削除
                        dr.SetDB(cnct_conf.DbConf, dbmnp);
                        okr += string.Format("日付'{0}'の{1}が完了しました。\n", dr.Date.ToShortDateString(), Define.GetDbMnpString(dbmnp));
                    }
                    catch (MdrException ex)
                    {
                        et += string.Format("日付'{0}'をDB へ{1}中にエラーが起きました。\n", dr.Date.ToShortDateString(), Define.GetDbMnpString(dbmnp));
                        et += string.Format("{0}:{1}\n", ex.Num, ex.Message);
                    }
                    catch (Exception ex)
                    {
                        // A failure that is not an MdrException gets number 1209 for the message
                        // text only; nothing is thrown.
                        MdrException e = new MdrException(1209, ex.Message);
                        et += string.Format("日付'{0}'をDB へ{1}中にエラーが起きました。\n", dr.Date.ToShortDateString(), Define.GetDbMnpString(dbmnp));
                        et += string.Format("{0}:{1}\n", e.Num, e.Message);
                    }
                }
                // 画像生成プロセスへのデーが受け渡しファイル名
                String output_data_path = OutputData.GetOutputDataPath();

                //データベースに更新がない場合は、画像プロセスを起動しない。
                if (output_data.Items.Count > 0)
                {
                    // If writing fails, image_files stays empty, so no images are deleted, checked
                    // or attached, although the generator still runs.
                    try
                    {
                        // 画像生成プロセスへのデータファイル作成
                        output_data.Write(output_data_path);
                        image_files = output_data.GetImageFileList();
                    }
                    catch (Exception ex)
                    {
                        MdrException e = new MdrException(1210, ex.Message);
                        et += string.Format("{0}:{1}\n", e.Num, e.Message);
                    }

                    // 画像ファイルを削除しておく
                    foreach (string file in image_files)
                    {
                        // Removing old copies first means that any file present after the
                        // generator runs came from this run, which the existence check below
                        // relies on.
                        if (System.IO.File.Exists(file))
                        {
                            try
                            {
                                System.IO.File.Delete(file);
                            }
                            catch (Exception ex)
                            {
                                MdrException e = new MdrException(1214, ex.Message);
                                et += string.Format("{0}:{1}:{2}の削除に失敗しました。\n", e.Num, e.Message, file);
                            }
                        }
                    }

                    // 画像生成プロセスを起動する。
                    try
                    {
                        using (System.Diagnostics.Process proc = new System.Diagnostics.Process())
                        {
                            System.Diagnostics.ProcessStartInfo info
                            = new System.Diagnostics.ProcessStartInfo(OutputData.GetOutputExePath(), "\"" + output_data_path + "\"");
                            info.CreateNoWindow = true;
                            proc.StartInfo = info;
                            proc.Start();
                            // Waits at most 60,000 ms (one minute) and ignores the result, so on a
                            // timeout the code goes on and any unwritten images are reported
                            // missing below.
                            proc.WaitForExit(1000 * 60);
                        }
                    }
                    catch (Exception ex)
                    {
                        MdrException e = new MdrException(1211, ex.Message);
                        et += string.Format("{0}:画像生成プロセス中のエラー:{1}({2})\n", e.Num, e.Message, OutputData.GetOutputExePath());
                    }

                    // 存在しない画像ファイルがある場合は、それに関するメッセージを作る。
                    foreach (string file in image_files)
                    {
                        if (!System.IO.File.Exists(file))
                        {
                            str = System.IO.Path.GetFileNameWithoutExtension(file);
                            // File names are read as dates: six characters are yyyymm for a
                            // monthly image, anything else yyyymmdd for a daily one. For example,
                            // 202405 gives 2024/05 and 20240501 gives 2024/05/01.
                            if (str.Length == 6)
                            {
                                str = string.Format("{0}/{1}", str.Substring(0, 4), str.Substring(4, 2)) + "の月報が見つかりませんでした。\n";
                            }
                            else
                            {
                                str = string.Format("{0}/{1}/{2}", str.Substring(0, 4), str.Substring(4, 2), str.Substring(6, 2)) + "の日報が見つかりませんでした。\n";
                            }
                            et += str;
                        }
                    }
                }

                System.Threading.Thread.Sleep(200);
                string to = "";
                // Without a valid From address this throws 1203 after the database writes and
                // image generation have already run, so no reply and no log entry are made.
                if (msg.Headers.From != null && msg.Headers.From.HasValidMailAddress)
                {
                    to = msg.Headers.From.Address;
                }
                else
                {
                    throw new MdrException(1203, "有効なメールアドレスが見つかりません。");
                }

                // Masks the password in every copy of the header line that is quoted back to the
                // sender.
                string reply_text = (head_line == "") ? msg_text : msg_text.Replace(head_line, masked_head);
                string subject;
                string body;
                // Any error text selects the long form, which lists successes, errors and notes
                // together. Otherwise the body confirms the mode only when reports were stored,
                // and it still carries the sum and warning notes.
                if (et != "")
                {
                    subject = "Re " + mail_subject;
                    body = string.Format(
                        "メールｄｅレポートより送信\n\n{0}\n{1}\n{2}\nOriginal Message--------------------\n\n{3}\n", okr, et, eu + ew, reply_text);
                }
                else
                {
                    subject = "Re " + mail_subject;
                    if (user_dr.Count > 0)
                    {
                        body = string.Format(
                            "メールｄｅレポートより送信\n\n{0}が完了しました。\n\n{1}\nOriginal Message--------------------\n\n{2}", Define.GetDbMnpString(dbmnp), eu + ew, reply_text);
                    }
                    else
                    {
                        body = string.Format(
                            "メールｄｅレポートより送信\n\n{0}\nOriginal Message--------------------\n\n{1}", eu + ew, reply_text);
                    }
                }

                // 受領確認メールを送信する
                MngrSmtp.Send(cnct_conf.MailConf, to, subject, body, image_files);

                // 送信成功した後に画像ファイルはすべて削除
                if (image_files.Count > 0)
                {
                    // Reached only after Send returns; if sending throws, the images, the data
                    // file and the log entry are left as they are.
                    foreach (string file in image_files)
                    {
                        if (System.IO.File.Exists(file))
                        {
                            try
                            {
                                System.IO.File.Delete(file);
                            }
                            catch (Exception ex)
                            {
                                MdrException e = new MdrException(1212, ex.Message);
                                // Deletion failures after sending go into et, so they surface in
                                // the final 1204 exception instead of the reply, which has already
                                // been sent.
                                et += string.Format("{0}:{1}:{2}の削除に失敗しました。\n", e.Num, e.Message, file);
                            }
                        }
                    }
                    // データファイルを削除しておく
                    if (System.IO.File.Exists(output_data_path))
                    {
                        // The data file is removed only when the image list is non-empty;
                        // otherwise it stays at output_data_path.
                        try
                        {
                            System.IO.File.Delete(output_data_path);
                        }
                        catch (Exception ex)
                        {
                            MdrException e = new MdrException(1213, ex.Message);
                            et += string.Format("{0}:{1}:{2}の削除に失敗しました。\n", e.Num, e.Message, output_data_path);
                        }
                    }
                }

                // 正常に動作したのでログに記録する。
                string log_body = (head_line == "") ? body : body.Replace(head_line, masked_head);
                // From is non-null here because of the address check above; the logged body has
                // the password masked.
                ConnectLogRecord cl = new ConnectLogRecord(DateTime.Now, ConnectLogRecord.MessageType.send,
                        msg.Headers.From.Address, subject, log_body);
                ConnectionLog.AppendRecord(SharedData.SavePath, cl);

                // Notes are folded into et only after the reply is built, so mismatches or
                // warnings alone make SetDB count the message as failed even though the sender got
                // a normal reply.
                if (eu != "")
                {
                    et += eu;
                }
                if (ew != "")
                {
                    et += ew;
                }
                if (et != "")
                {
                    // 成功したらthrowしない
                    throw new MdrException(1204, string.Format("メール本文のエラー From={0},Subject={1}\n{2}.\n", msg.Headers.From, mail_subject, et));
                }

            }
            catch (MdrException ex)
            {
                // Stamps both ids on every MdrException, including those thrown above, so SetDB
                // can tie it to the member and the stored mail.
                ex.MailId = rcv_mail_id;
                ex.MemberId = num;
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped as 1205, so that SetDB's MdrException catch still
                // receives it.
                MdrException mex = new MdrException(1205, ex.Message);
                mex.MailId = rcv_mail_id;
                mex.MemberId = num;
                throw mex;
            }
        }
    }
}
