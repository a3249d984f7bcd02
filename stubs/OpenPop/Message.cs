// OpenPop.NET の代替: 受信メールを MimeKit の MimeMessage から読む。
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    public class Message
    {
        public Message(MimeMessage message)
        {
            Headers = new MessageHeader(message);
            MessagePart = new MessagePart(message.Body);
        }

        public MessageHeader Headers { get; private set; }
        public MessagePart MessagePart { get; private set; }
    }

    public class MessagePart
    {
        public MessagePart(MimeEntity entity)
        {
            // Only the media type is copied, so parameters such as charset and boundary are
            // missing here (CharSet is null). In OpenPop, ContentType keeps the parameters of the
            // header.
            ContentType = new System.Net.Mime.ContentType(entity.ContentType.MimeType);
            MessageParts = new List<MessagePart>();
            BodyEncoding = Encoding.ASCII;
            Body = new byte[0];

            Multipart multipart = entity as Multipart;
            TextPart text = entity as TextPart;
            MimePart part = entity as MimePart;
            IsMultiPart = multipart != null;
            if (multipart != null)
            {
                foreach (MimeEntity child in multipart)
                {
                    MessageParts.Add(new MessagePart(child));
                }
            }
            else if (text != null)
            {
                // 文字コードは MimeKit が解いたので、本文は UTF-8 で持つ
                BodyEncoding = Encoding.UTF8;
                Body = Encoding.UTF8.GetBytes(text.Text);
            }
            else if (part != null && part.Content != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    part.Content.DecodeTo(ms);
                    Body = ms.ToArray();
                }
            }
        }

        public bool IsMultiPart { get; private set; }
        public List<MessagePart> MessageParts { get; private set; }
        public System.Net.Mime.ContentType ContentType { get; private set; }
        public Encoding BodyEncoding { get; private set; }
        public byte[] Body { get; private set; }
    }
}

namespace OpenPop.Mime.Header
{
    public class MessageHeader
    {
        public MessageHeader(MimeMessage message)
        {
            Subject = message.Subject;
            DateSent = message.Date.UtcDateTime;
            MailboxAddress from = null;
            foreach (MailboxAddress mailbox in message.From.Mailboxes)
            {
                from = mailbox;
                break;
            }
            // OpenPop と同じく From ヘッダが無ければ null
            From = message.Headers.Contains(HeaderId.From) ? new RfcMailAddress(from) : null;
        }

        public string Subject { get; private set; }
        public DateTime DateSent { get; private set; }
        public RfcMailAddress From { get; private set; }
    }

    public class RfcMailAddress
    {
        private readonly string m_raw;

        public RfcMailAddress(MailboxAddress mailbox)
        {
            Address = (mailbox == null) ? "" : mailbox.Address;
            m_raw = (mailbox == null) ? "" : mailbox.ToString();
            try
            {
                MailAddress = new System.Net.Mail.MailAddress(Address);
            }
            catch (Exception)
            {
                MailAddress = null;
            }
        }

        public string Address { get; private set; }
        public System.Net.Mail.MailAddress MailAddress { get; private set; }
        public bool HasValidMailAddress { get { return MailAddress != null; } }

        public override string ToString()
        {
            return m_raw;
        }
    }
}
