/*
 * Sends one plain-text mail over SMTP using the account's credentials, one To address and optional
 * blind copies. Both overloads take the same steps. One takes the server, account and addresses as
 * separate arguments and always turns SSL on. The other reads them from a MailClientInfo and takes
 * the SSL setting from it. Each call builds its own SmtpClient and message and disposes both
 * afterwards, so calls share no state, and send failures surface as exceptions from client.Send.
 */
using CyriNiaReportClient.Info;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace CyriNiaReportClient.Common
{
    public class SendMail
    {
        /// <summary>
        /// メール送信
        /// </summary>
        public void Send(
            string host, int port, string userName, string userPass,
            string mailAddress, string To, List<string> Bcc,
            string subject, string text)
        {
            SmtpClient client = new SmtpClient();
            NetworkCredential cred = new NetworkCredential(userName, userPass);
            client.Host = host;
            client.Port = port;
            client.Credentials = cred;
            client.EnableSsl = true;
            // Writes the client's timeout in milliseconds to the console; the value is only read
            // here, not changed.
            Console.WriteLine(client.Timeout);

            // 送信後に SMTP の接続を閉じる (QUIT)
            using (client)
            using (MailMessage MailMsg = new MailMessage(mailAddress, To, subject, text))
            {
                if (Bcc != null)
                {
                    // Each extra address is a blind copy, so no recipient sees the others. A
                    // malformed entry throws FormatException and nothing is sent.
                    foreach (string bcc in Bcc.ToArray())
                        MailMsg.Bcc.Add(new MailAddress(bcc));
                }

                client.Send(MailMsg);
            }
        }

        /// <summary>
        /// メール送信
        /// </summary>
        public void Send(MailClientInfo info, List<string> Bcc, string subject, string text)
        {
            SmtpClient client = new SmtpClient();
            NetworkCredential cred = new NetworkCredential(info.UserName, info.UserPass);
            client.Host = info.SmtpHost;
            client.Port = info.SmtpPort;
            client.Credentials = cred;
            client.EnableSsl = info.SSL;
            Console.WriteLine(client.Timeout);

            // 送信後に SMTP の接続を閉じる (QUIT)
            using (client)
            using (MailMessage MailMsg = new MailMessage(info.MailAddress, info.SendTO, subject, text))
            {
                if (Bcc != null)
                {
                    // Blind copies are handled as in the other overload; with a null list the mail
                    // goes only to the To address.
                    foreach (string bcc in Bcc.ToArray())
                        MailMsg.Bcc.Add(new MailAddress(bcc));
                }

                client.Send(MailMsg);
            }
        }
    }
}
