/*
 * Groups the mail-server settings and the database settings and reads or writes both against the
 * same directory path. Each part reports its own Define.Return code, and the pair counts as
 * successful only when both report normal.
 */
namespace CyriNiaReportLib
{
	// メールサーバーとデータベースの接続設定
    public class ConnectionConf
    {
        private MailConf    m_mail_conf;
        private PostgresConf m_db_conf;

        // コンストラクタ
        public ConnectionConf()
        {
			m_mail_conf    = new MailConf();
			m_db_conf      = new PostgresConf();
        }
        public ConnectionConf(MailConf mail_conf, PostgresConf db_conf)
        {
            m_mail_conf    = mail_conf;
            m_db_conf      = db_conf;
        }
        // メールサーバー接続情報
        public MailConf MailConf
        {
            get
            {
                return m_mail_conf;
            }
        }
        // データベース
        public PostgresConf DbConf
        {
            get
            {
                return m_db_conf;
            }
        }
        // 読み取り
        public bool Read(string path)
        {
            bool ret = true;
            // Both parts are always attempted, so a failed mail read still lets the database
            // settings load. The result is false if either part returns anything other than
            // normal.
            if(Define.Return.normal != m_mail_conf.Read(path))
            {
                ret = false;
            }
            if (Define.Return.normal != m_db_conf.Read(path))
            {
                ret = false;
            }
            return ret;
        }
        // 書き込み
        public bool Write(string path)
        {
            bool ret = true;
            if(Define.Return.normal != m_mail_conf.Write(path))
            {
                ret = false;
            }
            if(Define.Return.normal != m_db_conf.Write(path))
            {
                ret = false;
            }
            return ret;
        }
		// 確認用凭き接続情報が存在するか
		public static bool ExistConfFile(string path)
		{
			// True only when both settings files exist; the database file is checked only if the
			// mail check passes.
			return MailConf.ExistConfFile(path) && PostgresConf.ExistConfFile(path);
		}
    }
}
