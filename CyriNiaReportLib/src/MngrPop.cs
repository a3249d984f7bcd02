/*
 * Fetches new mail from a POP3 server and keeps a persistent list of already-received UIDs so each
 * message is downloaded once. Recieve connects and authenticates, then compares the server's UIDL
 * list against the caller's sorted seen list. It downloads unseen messages up to a cap, records
 * each in a connection log, and prunes seen UIDs that no longer exist on the server. GetSeenUids
 * and SaveSeenUids load and store that list in a file under SharedData.SavePath, so the list can
 * be loaded, passed to Recieve, then saved. Library and I/O exceptions are rethrown as
 * MdrException with numeric codes from 801 to 823.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace CyriNiaReportLib
{
    // POP 受信
    public class MngrPop
    {
        /// <summary>
        /// File name, relative to SharedData.SavePath, that holds the seen-UID list for both
        /// GetSeenUids and SaveSeenUids.
        /// </summary>
        static readonly string c_uids_file_name = "uids";
        /// <summary>
        /// Upper bound on messages downloaded in one Recieve call; unseen messages beyond it are
        /// not added to the seen list, so a later call fetches them.
        /// </summary>
        static readonly int c_max_recieve_mail_count = 150;

        // メール受信
        public static List<OpenPop.Mime.Message> Recieve(
            MailConf mail_conf,
            List<string> seen_uids)     // 受信済み UID (参照型が渡る)
        {
            // seen_uids must be sorted by the default string comparer, because lookups use
            // BinarySearch; inserts go at the complement of the search result to keep it sorted,
            // and it is edited in place, so the caller must persist it itself. Example: seen [a,
            // c], server [a, b]: a is found and blanked in the snapshot, b is fetched and inserted
            // to give [a, b, c], then c, unblanked and absent from the server, is removed, leaving
            // [a, b].
            List<OpenPop.Mime.Message> recieve_mail_list = new List<OpenPop.Mime.Message>();
            try
            {
                // Records collect here and are written only after the POP session ends without an
                // exception.
                ConnectionLog personal_log = new ConnectionLog();

                using (OpenPop.Pop3.Pop3Client client = new OpenPop.Pop3.Pop3Client())
                {
                    ConnectPopServer(client, mail_conf);
                    AuthenticatePopServer(client, mail_conf);

                    List<string> uids = ClientGetMessageUids(client);
                    // Snapshot of the seen list as it stood before this call; entries still found
                    // on the server are blanked below, so whatever stays non-empty is a removal
                    // candidate.
                    string[] uids_shadow = new string[seen_uids.Count];
                    seen_uids.CopyTo(uids_shadow);

                    for (int i = 0; i < uids.Count; i++)
                    {
                        // POP message numbers start at 1, so the UID at position i in the UIDL
                        // list belongs to message i + 1.
                        string uid = uids[i];
                        // A negative result means unseen, and its bitwise complement is the
                        // insertion point that keeps seen_uids sorted; for example, searching b in
                        // [a, c] returns -2, and ~(-2) = 1.
                        int index = seen_uids.BinarySearch(uid);

                        // 未受信の UID の時
                        if (index < 0)
                        {
                            // メールを受信する
                            OpenPop.Mime.Message message = ClientGetMessage(client, i + 1);
                            recieve_mail_list.Add(message);

                            // 受信済みリストに登録する
                            seen_uids.Insert(~index, uid);

                            // 受信 log を push back する
                            string body = RecieveMail.GetText(message.MessagePart);
                            // A null subject, or a missing From header, is logged as an empty string.
                            string subject = (message.Headers.Subject == null) ? "" : message.Headers.Subject;
                            string from = (message.Headers.From == null) ? "" : message.Headers.From.Address;
                            // Each record is stamped with the local time of receipt, not the
                            // message's own date.
                            ConnectLogRecord record = new ConnectLogRecord(System.DateTime.Now, ConnectLogRecord.MessageType.recieve, from, subject, body);
                            personal_log.LogList.Add(record);

                            // 最大受信数超えたら for から抜ける
                            if (recieve_mail_list.Count >= c_max_recieve_mail_count)
                            {
                                // After an early break, UIDs further down the server list are
                                // never blanked in the snapshot, so the loop below also checks the
                                // server list before removing a seen UID.
                                break;
                            }
                        }
                        // 受信済みの時
                        else
                        {
                            // きれいにした uids にセットする
                            int shadow_index = Array.IndexOf(uids_shadow, uid);
                            // Array.IndexOf finds the first match, so each occurrence of a UID on
                            // the server blanks one copy in the snapshot.
                            if (shadow_index >= 0)
                            {
                                uids_shadow[shadow_index] = "";
                            }
                        }
                    }

                    // きれいになっていない uids を削除する
                    foreach (string uid in uids_shadow)
                    {
                        // Only UIDs that were not blanked and are not on the server reach the
                        // removal. UIDs added during this call are not in the snapshot, so they
                        // are never removed.
                        if (uid != "" && !uids.Contains(uid))
                        {
                            // The search is repeated rather than reusing a snapshot index, because
                            // inserts during the loop shifted positions in seen_uids.
                            int index = seen_uids.BinarySearch(uid);
                            if (index >= 0)
                            {
                                seen_uids.RemoveAt(index);
                            }
                        }
                    }
                }

                // 受信データベースに受信 log を追加して付加する
                personal_log.AppendRecords(SharedData.SavePath);
            }
            catch (MdrException ex)
            {
                // Errors already coded by the helpers keep their date and number; only the message
                // gains a prefix.
                throw new MdrException(ex.Date, ex.Num, "受信時エラー : " + ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, such as one from the log append, becomes code 801.
                throw new MdrException(801, "受信時エラー : " + ex.Message);
            }
            return recieve_mail_list;
        }

        // POP サーバに接続する
        static void ConnectPopServer(OpenPop.Pop3.Pop3Client client, MailConf mail_conf)
        {
            try
            {
                // Each library exception maps to its own code, 802 to 805, so an unreachable host
                // can be told apart from bad settings; other exceptions pass through to the
                // caller's handler.
                client.Connect(mail_conf.PopServer, mail_conf.PopPort, mail_conf.PopSsl);
            }
            catch (OpenPop.Pop3.Exceptions.PopServerNotAvailableException)
            {
                throw new MdrException(
                                       802,
                                       "接続は確立しましたが、サーバーから OK メッセージが来ませんでした。"
                                      );
            }
            catch (OpenPop.Pop3.Exceptions.PopServerNotFoundException)
            {
                throw new MdrException(
                                       803,
                                       "サーバーに接続できませんでした。"
                                      );
            }
            catch (System.ArgumentNullException)
            {
                throw new MdrException(
                                       804,
                                       "ホスト名が null です。"
                                      );
            }
            catch (System.ArgumentOutOfRangeException)
            {
                throw new MdrException(
                                       805,
                                       "ポート番号が範囲外です。"
                                      );
            }
        }

        // POP サーバに認証する
        static void AuthenticatePopServer(OpenPop.Pop3.Pop3Client client, MailConf mail_conf)
        {
            try
            {
                // Codes 806 to 809 separate bad credentials, a locked mailbox, null credentials
                // and a login delay; the delay message asks the user to retry later.
                client.Authenticate(mail_conf.User, mail_conf.Password);
            }
            catch (OpenPop.Pop3.Exceptions.InvalidLoginException)
            {
                throw new MdrException(
                                       806,
                                       "ユーザー名もしくはパスワードが間違っています。"
                                      );
            }
            catch (OpenPop.Pop3.Exceptions.PopServerLockedException)
            {
                throw new MdrException(
                                       807,
                                       "メールボックスにロックが掛かっています。"
                                      );
            }
            catch (System.ArgumentNullException)
            {
                throw new MdrException(
                                       808,
                                       "ユーザー名もしくはパスワードに null がはいっています。"
                                      );
            }
            catch (OpenPop.Pop3.Exceptions.LoginDelayException)
            {
                throw new MdrException(
                                       809,
                                       "サーバーにログインを拒否されました。時間を空けてから再度ログインをしてください。"
                                      );
            }
        }

        // 全受信メールの UID を取得する
        static List<string> ClientGetMessageUids(OpenPop.Pop3.Pop3Client client)
        {
            List<string> uids = new List<string>(); ;
            try
            {
                // Positions in this list are mapped to message numbers in Recieve.
                uids = client.GetMessageUids();
            }
            // サーバーが UIDL コマンドを受け付けなかった場合
            catch (OpenPop.Pop3.Exceptions.PopServerException)
            {
                throw new MdrException(
                                       810,
                                       "サーバーがUIDLコマンドを受け付けませんでした。"
                                      );
            }
            return uids;
        }

        // メールを取得する
        static OpenPop.Mime.Message ClientGetMessage(OpenPop.Pop3.Pop3Client client, int index)
        {
            OpenPop.Mime.Message message = null;
            try
            {
                // Any failure other than a server refusal, including a parse failure, is reported
                // as 812.
                message = client.GetMessage(index);
            }
            // サーバーがコマンドを受け付けなかった場合
            catch (OpenPop.Pop3.Exceptions.PopServerException)
            {
                throw new MdrException(
                                       811,
                                       "サーバーがFETCHコマンドを受け付けませんでした。"
                                      );
            }
            // パースに失敗した場合
            catch (Exception)
            {
                throw new MdrException(
                                       812,
                                       "メッセージ取得中にエラーが発生しました。"
                                      );
            }
            return message;
        }

        // UID 受信済みリストを保存する
        public static void SaveSeenUids(List<string> seen_uids)
        {
            string fullpath = Path.Combine(
                                           SharedData.SavePath,
                                           c_uids_file_name
                                          );
            try
            {
                // The file holds an Int32 count followed by each UID as a length-prefixed string,
                // the layout GetSeenUids reads back; the list is written in its current order, so
                // a sorted list stays sorted after a reload.
                using (BinaryWriter writer = new BinaryWriter(File.Open(fullpath, FileMode.OpenOrCreate)))
                {
                    writer.Write(seen_uids.Count);
                    foreach (string uid in seen_uids)
                    {
                        writer.Write(uid);
                    }
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new MdrException(
                                       813,
                                       ex.Message
                                      );
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new MdrException(
                                       814,
                                       ex.Message
                                      );
            }
            catch (NotSupportedException ex)
            {
                throw new MdrException(
                                       815,
                                       ex.Message
                                      );
            }
            catch (IOException ex)
            {
                throw new MdrException(
                                       816,
                                       ex.Message
                                      );
            }
            catch (Exception ex)
            {
                throw new MdrException(
                                       817,
                                       ex.Message
                                      );
            }
        }

        // UID 受信済みリストを取得する
        public static List<string> GetSeenUids()
        {
            List<string> seen_list = new List<string>();

            string fullpath = Path.Combine(
                                           SharedData.SavePath,
                                           c_uids_file_name
                                          );
            // With no file yet, the result is an empty list, so every server UID counts as unseen
            // on the next Recieve.
            if (File.Exists(fullpath))
            {
                try
                {
                    using (BinaryReader reader = new BinaryReader(File.Open(fullpath, FileMode.Open, FileAccess.Read, FileShare.Read)))
                    {
                        // A count larger than the strings actually stored ends in
                        // EndOfStreamException, reported as 821.
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; ++i)
                        {
                            seen_list.Add(reader.ReadString());
                        }
                    }
                }
                catch (DirectoryNotFoundException ex)
                {
                    throw new MdrException(
                                           818,
                                           ex.Message
                                          );
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new MdrException(
                                           819,
                                           ex.Message
                                          );
                }
                catch (NotSupportedException ex)
                {
                    throw new MdrException(
                                           820,
                                           ex.Message
                                          );
                }
                catch (EndOfStreamException ex)
                {
                    throw new MdrException(
                                           821,
                                           ex.Message
                                          );
                }
                catch (IOException ex)
                {
                    throw new MdrException(
                                           822,
                                           ex.Message
                                          );
                }
                catch (Exception ex)
                {
                    throw new MdrException(
                                           823,
                                           ex.Message
                                          );
                }
            }
            return seen_list;
        }

        /// <summary>
        /// Opens and authenticates a throwaway session only to test the settings; any exception,
        /// including the coded ones from the helpers, yields false, and the client is disposed
        /// either way.
        /// </summary>
        public static bool ConnectionCheck(MailConf mail_conf)
        {
            bool result = true;
            try
            {
                using (OpenPop.Pop3.Pop3Client client = new OpenPop.Pop3.Pop3Client())
                {
                    ConnectPopServer(client, mail_conf);
                    AuthenticatePopServer(client, mail_conf);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
