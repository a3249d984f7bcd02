// OpenPop.NET の代替 (NuGet で配布されていないため)。
// MngrPop / RecieveMail / ParseMessage が呼ぶメンバーだけを持ち、POP3 は MailKit に、
// メールの解析は MimeKit に任せる。失敗は MngrPop が捕まえる OpenPop の例外にして投げる。
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using MailKit;
using MailKit.Net.Pop3;
using MailKit.Security;
using OpenPop.Mime;
using OpenPop.Pop3.Exceptions;

namespace OpenPop.Pop3
{
    public class Pop3Client : IDisposable
    {
        private readonly MailKit.Net.Pop3.Pop3Client m_client = new MailKit.Net.Pop3.Pop3Client();

        // useSsl が false のときは平文で接続する
        public void Connect(string hostname, int port, bool useSsl)
        {
            // Calling Connect while already connected lets MailKit's own exception pass through
            // unwrapped, whereas OpenPop.NET checks the connection state first and throws
            // InvalidUseException.
            try
            {
                m_client.Connect(hostname, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            }
            catch (SocketException ex)
            {
                throw new PopServerNotFoundException("Server not found", ex);
            }
            catch (Exception ex) when (ex is ProtocolException || ex is CommandException || ex is System.IO.IOException)
            {
                throw new PopServerNotAvailableException("Server did not accept the connection", ex);
            }
        }

        public void Authenticate(string username, string password)
        {
            try
            {
                // MailKit picks the login mechanism here, whereas OpenPop.NET's default automatic
                // mode uses APOP when the server's greeting offers it and USER/PASS otherwise.
                m_client.Authenticate(username, password);
            }
            catch (Exception ex) when (ex is AuthenticationException || ex is Pop3CommandException)
            {
                // RFC 2449 の応答コードで、ロック中とログイン遅延を分ける
                string text = ex.Message.ToUpperInvariant();
                if (text.Contains("IN-USE"))
                {
                    throw new PopServerLockedException("Mailbox is locked", ex);
                }
                if (text.Contains("LOGIN-DELAY"))
                {
                    throw new LoginDelayException("Login delay", ex);
                }
                throw new InvalidLoginException("Invalid login", ex);
            }
        }

        public List<string> GetMessageUids()
        {
            // Called before Authenticate, this stub passes MailKit's exception through unwrapped,
            // whereas OpenPop.NET throws InvalidUseException outside the transaction state;
            // GetMessage behaves the same way.
            try
            {
                return new List<string>(m_client.GetMessageUids());
            }
            catch (Exception ex) when (ex is Pop3CommandException || ex is NotSupportedException)
            {
                throw new PopServerException("UIDL refused", ex);
            }
        }

        // messageNumber は 1 から数える
        public Message GetMessage(int messageNumber)
        {
            try
            {
                return new Message(m_client.GetMessage(messageNumber - 1));
            }
            catch (Pop3CommandException ex)
            {
                throw new PopServerException("RETR refused", ex);
            }
        }

        public void Dispose()
        {
            if (m_client.IsConnected)
            {
                m_client.Disconnect(true);
            }
            m_client.Dispose();
        }
    }
}

namespace OpenPop.Pop3.Exceptions
{
    public class PopClientException : Exception
    {
        public PopClientException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerException : PopClientException
    {
        public PopServerException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerNotFoundException : PopClientException
    {
        public PopServerNotFoundException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerNotAvailableException : PopClientException
    {
        public PopServerNotAvailableException(string message, Exception inner) : base(message, inner) { }
    }

    public class InvalidLoginException : PopClientException
    {
        public InvalidLoginException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerLockedException : PopClientException
    {
        public PopServerLockedException(string message, Exception inner) : base(message, inner) { }
    }

    public class LoginDelayException : PopClientException
    {
        public LoginDelayException(string message, Exception inner) : base(message, inner) { }
    }
}
