/*
 * Immutable record of one received mail: its number, subject, body text and sender address, set
 * once in the constructor and exposed through read-only properties.
 */
namespace CyriNiaReportLib
{
    /// <summary>
    /// RecieveMail.GetMessage fills this from the first four columns of a rcv_mails row, and
    /// returns null instead when no row matches.
    /// </summary>
    public class MailData
    {
        private int m_id;
        private string m_subject;
        private string m_text;
        private string m_address;
        //--------------------------------
        public MailData(int id, string subject, string text, string address)
        {
            m_id = id;
            m_subject = subject;
            m_text = text;
            m_address = address;
        }
        //--------------------------------
        public int ID
        {
            get { return this.m_id; }
        }
        //--------------------------------
        public string Subject
        {
            get { return this.m_subject; }
        }
        //--------------------------------
        public string Text
        {
            get { return this.m_text; }
        }
        //--------------------------------
        public string Address
        {
            get { return this.m_address; }
        }
    }
}
